/*
 * Holds an id, title and subtitle for a plate shown in a view.
 */
using System;

namespace Demands.Application.View.DTO;

public class PlateViewDTO : ViewDTO
{
    public Guid Id { get; set; }

    public string Title { get; set; }

    public string Subtitle { get; set; }
}
