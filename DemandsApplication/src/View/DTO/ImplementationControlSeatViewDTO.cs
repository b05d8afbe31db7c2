/*
 * Identifies an implementation control seat by its Guid only.
 */
using System;

namespace Demands.Application.View.DTO;

public class ImplementationControlSeatViewDTO : ViewDTO
{
    public Guid Id { get; set; }
}
