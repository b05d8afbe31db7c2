/*
 * Manages the tree of implementation control seats. GetOwnSeat finds the profile's seat, and
 * FillBlank loads the seats it granted into Controllers so an edit starts from the current list.
 * Execute compares the chosen appointments with those granted seats. Dropped owners lose their
 * seat through Document.RemoveImplementationControl, recorded in RemovedSeats. Each newly chosen
 * appointment gets a seat under the profile's seat with the same ImplementationTask, recorded in
 * NewSeats. Seats present in both lists are untouched.
 */
using Demands.Common;
using Demands.Core.Model;
using Demands.Core.Model.Commands.Documents;
using Demands.Core.Model.Documents;
using Demands.Core.Model.Organization;
using Demands.Core.Model.Profiles;
using Demands.Core.Model.Signatures;

namespace Demands.Services.Actions.Documents;

/// <summary>
/// Who controls the implementation: a controller sets those he hands control on to (seats granted
/// by his seat, of its task). Seats not chosen again are removed with what they granted.
/// </summary>
public class SetControllersDocumentAction : DocumentAction<SetControllersDocumentCommand>
{
    /// <summary>
    /// Any state other than these three qualifies, including Rejected and RefusedToImplement.
    /// </summary>
    public override bool CanExecute(Document document, Profile profile) =>
        document.State is not (DocumentState.Draft or DocumentState.Deleted or DocumentState.Revoked)
        && GetOwnSeat(document, profile) != null;

    protected override void FillBlank(SetControllersDocumentCommand command)
    {
        var seat = GetOwnSeat(command.Document, command.Profile);
        command.Seat = seat;
        // Each entry holds only the appointment, so sending the blank back unchanged adds and
        // removes nothing.
        command.Controllers = command.Document.ImplementationControl
            .Where(x => x.GranterSeat == seat)
            .Select(x => new SetControllersDocumentCommand.Controller { Appointment = x.Owner })
            .ToList();
    }

    protected override void Validate(SetControllersDocumentCommand command)
    {
        // A Seat set in the command is accepted only if the profile's appointment owns it.
        Require(command.Seat != null && command.Seat.Owner == command.Profile.Appointment, "Нельзя назначать контролёров");
        // An empty Controllers list passes and removes every seat this seat granted.
        Require(command.Controllers.All(x => x.Appointment != null), "Не указан контролёр");
    }

    protected override void Execute(SetControllersDocumentCommand command)
    {
        var document = command.Document;
        // Distinct folds repeated appointments into one, so a name chosen twice gets a single
        // seat.
        var chosen = command.Controllers.Select(x => x.Appointment).Distinct().ToList();
        var current = document.ImplementationControl.Where(x => x.GranterSeat == command.Seat).ToList();

        // Example: current [A, B], chosen [B, C]. A's seat is removed, B's is kept and C gets a
        // new one.
        foreach (var seat in current.Where(x => !chosen.Contains(x.Owner)))
        {
            document.RemoveImplementationControl(seat);
            command.RemovedSeats.Add(seat);
        }

        // All is true on an empty list, so when nothing was granted yet, every chosen appointment
        // gets a new seat.
        foreach (var appointment in chosen.Where(x => current.All(s => s.Owner != x)))
        {
            var seat = new ImplementationControlSeat
            {
                Id = Guid.NewGuid(),
                Owner = appointment,
                GranterSeat = command.Seat,
                ImplementationTask = command.Seat?.ImplementationTask
            };
            document.ImplementationControl.Add(seat);
            command.NewSeats.Add(seat);
        }
    }

    /// <summary>
    /// The first matching seat wins, so a profile owning several seats only ever manages the first.
    /// </summary>
    private static ImplementationControlSeat GetOwnSeat(Document document, Profile profile) =>
        document.ImplementationControl.FirstOrDefault(x => profile?.Appointment != null && x.Owner == profile.Appointment);
}
