/*
 * Collects what the profile builders grant: view-scope ids, permissions and editable relation type
 * ids. Each is held in a mutable HashSet that builders add to directly. Through IProfileContext
 * the same data is exposed by interface type. The view scope goes through a private wrapper that
 * holds a reference to the same set, so ids added later are visible through it at once.
 */
using System.Collections;

namespace Demands.Services.Profiles.Contexts;

using System;
using System.Collections.Generic;
using Demands.Core.Model.Profiles;

/// <summary>
///     Управляющий Контекст Профиля
/// </summary>
public class ProfileContext : IProfileContext
{
    #region Derived

    /// <summary>
    /// The wrapper offers only lookup, count and enumeration, with no way to add.
    /// </summary>
    IPermissionsScope IProfileContext.ViewDemandScope => _viewDemandScope;
    IReadOnlyCollection<ProfilePermission> IProfileContext.Permissions => Permissions;
    IReadOnlyCollection<Guid> IProfileContext.EditableOrgRelationTypesIds => EditableOrgRelationTypesIds;

    #endregion

    private readonly PermissionsScope _viewDemandScope;

    public ProfileContext()
    {
        ViewDemandScope = new HashSet<Guid>();
        Permissions = new HashSet<ProfilePermission>();
        EditableOrgRelationTypesIds = new HashSet<Guid>();
        // The wrapper must be created after ViewDemandScope is assigned, because it stores the set
        // reference it is handed at construction.
        _viewDemandScope = new PermissionsScope(ViewDemandScope);
    }

    public HashSet<Guid> ViewDemandScope { get; }

    public HashSet<ProfilePermission> Permissions { get; }

    public HashSet<Guid> EditableOrgRelationTypesIds { get; }

    /// <summary>
    /// Thin read-only view over the view-scope set: every member delegates straight to the wrapped
    /// HashSet.
    /// </summary>
    private class PermissionsScope : IPermissionsScope
    {
        private readonly HashSet<Guid> _items;

        public PermissionsScope(HashSet<Guid> items)
        {
            _items = items;
        }

        public bool Contains(Guid id)
        {
            return _items.Contains(id);
        }

        public int Count => _items.Count;

        public IEnumerator<Guid> GetEnumerator()
        {
            return _items.GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }

        public override string ToString()
        {
            // Shows only the number of ids, not the ids themselves.
            return $"{Count} элементов";
        }
    }
}
