/*
 * Declares DAV support levels, component kinds, permissions, lock options and report kinds as bit
 * flags or plain enums, plus an interface for syncing.
 */
using System;

using BRIRENEX.Cloud.Base;

namespace BRIRENEX.Cloud.Dav
{
    /// <summary>
    /// Each level is its own bit, so levels combine with |; there is no zero member, so an unset
    /// value has no name.
    /// </summary>
    [Flags()]
    public enum SupportedLevels
    {
        First = 0x1,
        Second = 0x2,
        Third = 0x4,
        AccessControl = 0x8,
        Addressbook = 0x10,
        ExtendedMkcol = 0x20,
        SyncCollection = 0x40
    }

    [Flags()]
    public enum vComponents
    {
        vCard = 0x1,
        vEvent = 0x2,
        vTodo = 0x4,
        VFreeBusy = 0x8,
        vPoll = 0x10,
        vJournal = 0x20
    }

    /// <summary>
    /// None is zero, so test for it with ==, since HasFlag(None) is true for every value.
    /// </summary>
    [Flags()]
    public enum CalDavPermissions
    {
        None = 0x0,
        AccessControl = 0x1,
        CalendarAccess = 0x2,
        CalendarSchedule = 0x4,
        CalendarAutoSchedule = 0x8,
        CalendarAvailability = 0x10,
        InboxAvailability = 0x20,
        CalendarProxy = 0x40,
        CalendarServerPrivateEvents = 0x80,
        CalendarServerPrivateComments = 0x100,
        CalendarServerSharing = 0x200,
        AddressBook = 0x400,
        CalendarServerPrincipalPropertySearch = 0x800
    }

    public enum OwnerType
    {
        User,
        Href
    }

    public enum LockScope
    {
        Shared,
        Exclusive
    }

    public enum LockType
    {
        Read,
        Write
    }

    /// <summary>
    /// Values run from zero in declaration order, so reordering members changes what stored numbers
    /// mean.
    /// </summary>
    public enum LockDepth
    {
        ResourceOnly,
        ResourceChildren,
        Infinity
    }

    public enum DavServiceProvider
    {
        Url,
        Yahoo,
        Apple,
    }

    /// <summary>
    /// Report kinds combine as flags, and None (0) means no report.
    /// </summary>
    [Flags()]
    public enum DavReportTypes
    {
        None = 0x0,
        AclPrincipalProptSet = 0x1,
        PrincipalMatrch = 0x2,
        PrincipalPropertySearch = 0x4,
        ExpandProperty = 0x8,
        AddressbookQuery = 0x10,
        PricipalSearchPropertySet = 0x20,
        SyncCollection = 0x40,
        CalendarQuery = 0x80,
        Multiget = 0x100,
        FreeBusyQuery = 0x200,
        AddressBookMultiGet = 0x400
    }

    public interface ISynchronizable
    {
        void SyncToServer();
        void LoadFromSynchronizer();
    }
}
