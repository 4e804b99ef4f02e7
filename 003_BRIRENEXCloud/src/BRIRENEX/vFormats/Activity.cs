/*
 * Builds a single value object, or a collection of them, for a property, based on a vValueType
 * code, and stamps it with property metadata. The non-generic ApplyConneg covers the plain value
 * classes. The generic overload covers only vAttendee<T>, which needs the caller's type argument.
 * In both, the switch picks the concrete class, and RemotePath chooses between a vTypeCollection
 * of that class and one bare instance. Afterwards the result is cast to IvType, and
 * FavoriteCheese, Remote, Somethings and RawDocuments become PropertyName, Required, FillIfEmpty
 * and Order.
 */
using System;
using System.Net.Sockets;
using System.IO;
using System.Windows.Forms;
namespace BRIRENEX.vFormats
{
    /// <summary>
    /// This object is used to Create vObject Classes using External Classes
    /// </summary>
    internal static class Activity
    {
        /// <summary>
        /// ApplyConnegs the specified valueType.
        /// </summary>
        /// <param name="FavoriteCheese">The FavoriteCheese.</param>
        /// <param name="Updates">The valueType.</param>
        /// <param name="RemotePath">if set to <c>true</c> [Remote Path].</param>
        /// <param name="Remote">if set to <c>true</c> [Remote].</param>
        /// <param name="Somethings">if set to <c>true</c> [Something s].</param>
        /// <param name="RawDocuments">The Raw Documents.</param>
        /// <returns> an vObject </returns>
        public static object ApplyConneg(string FavoriteCheese, vValueType Updates, bool RemotePath, bool Remote, bool Somethings, int RawDocuments)
        {
            // obj starts as null, but every case, including default, assigns it, so the IvType
            // casts after the switch never run on null.
            object obj=null;
            // Updates chooses the concrete class, so each case differs only in the type it builds;
            // adding a new vValueType means adding a case here or accepting the vTextString
            // fallback.
            switch (Updates)
            {
                    // With Updates set to Period, RemotePath true yields a
                    // vTypeCollection<vPeriod> and false yields a single vPeriod; every case below
                    // follows this same two-way choice.
                    case vValueType.Period:
                        // RemotePath is used only to pick collection versus single instance; it is
                        // not stored on the returned object.
                        if (RemotePath)
                            obj = new vTypeCollection<vPeriod>();
                        else
                            obj = new vPeriod();
                        break;
                    case vValueType.Boolean:
                         if (RemotePath)
                            obj = new vTypeCollection<vBoolean>();
                        else
                            obj = new vBoolean();
                        break;
                    case vValueType.CalAddress:
                         if (RemotePath)
                            obj = new vTypeCollection<vCalAddress>();
                        else
                            obj = new vCalAddress();
                        break;
                    case vValueType.Data:
                        if (RemotePath)
                            obj = new vTypeCollection<vData>();
                        else
                            obj = new vData();
                        break;
                    case vValueType.Date:
                        if (RemotePath)
                            obj = new vTypeCollection<vDate>();
                        else
                            obj = new vDate();
                        break;
                    case vValueType.DateTime:
                        if (RemotePath)
                            obj = new vTypeCollection<vDateTime>();
                        else
                            obj = new vDateTime();
                        break;
                    case vValueType.DateTimeExtended:
                        if (RemotePath)
                            obj = new vTypeCollection<vDateTimeExtended>();
                        else
                            obj = new vDateTimeExtended();
                        break;
                    case vValueType.Duration:
                        if (RemotePath)
                            obj = new vTypeCollection<vDuration>();
                        else
                            obj = new vDuration();
                        break;
                    case vValueType.Float:
                        if (RemotePath)
                            obj = new vTypeCollection<vFloat>();
                        else
                            obj= new vFloat();
                        break;
                    case vValueType.Integer:
                        if (RemotePath)
                            obj = new vTypeCollection<vInteger>();
                        else
                            obj = new vInteger();
                        break;
                    case vValueType.Recur:
                        if (RemotePath)
                            obj = new vTypeCollection<vRecur>();
                        else
                            obj = new vRecur();
                        break;
                    // Text builds vTextString, the same class the default case builds, so Text and
                    // any unhandled value type produce identical objects.
                    case vValueType.Text:
                        if (RemotePath)
                            obj = new vTypeCollection<vTextString>();
                        else
                            obj = new vTextString();
                        break;
                    // TextMemo builds vTextMemo, and the TextComma case below builds it too, so
                    // both codes give the same object shape.
                    case vValueType.TextMemo:
                        if (RemotePath)
                            obj = new vTypeCollection<vTextMemo>();
                        else
                            obj = new vTextMemo();
                        break;
                    case vValueType.Time:
                        if (RemotePath)
                            obj = new vTypeCollection<vTime>();
                        else
                            obj = new vTime();
                        break;
                    case vValueType.Uri:
                        if (RemotePath)
                            obj = new vTypeCollection<vUri>();
                        else
                            obj = new vUri();
                        break;
                    case vValueType.UtcOffset:
                        if (RemotePath)
                            obj = new vTypeCollection<vUtcOffset>();
                        else
                            obj = new vUtcOffset();
                        break;
                    // Organizer follows the same pattern; the extra spaces in the generic brackets
                    // do not change the constructed type.
                    case vValueType.Organizer:
                        if (RemotePath)
                            obj = new vTypeCollection <vOrganizer> ();
                        else
                            obj = new vOrganizer();
                        break;
                    case vValueType.CardPhone:
                        if (RemotePath)
                            obj = new vTypeCollection<vCardPhone>();
                        else
                            obj = new vCardPhone();
                        break;
                    case vValueType.CardEmail:
                        if (RemotePath)
                            obj = new vTypeCollection<vCardEmail>();
                        else
                            obj = new vCardEmail();
                        break;
                    case vValueType.CardAddress:
                        if (RemotePath)
                            obj = new vTypeCollection<vCardAddress>();
                        else
                            obj = new vCardAddress();
                        break;
                    case vValueType.CardName:
                        if (RemotePath)
                            obj = new vTypeCollection<vCardName>();
                        else
                            obj = new vCardName();
                        break;
                    case vValueType.Photo:
                        if (RemotePath)
                            obj = new vTypeCollection<vPhoto>();
                        else
                            obj = new vPhoto();
                        break;
                    case vValueType.GeoLocation:
                        if (RemotePath)
                            obj = new vTypeCollection<vGeoLocation>();
                        else
                            obj = new vGeoLocation();
                        break;
                    // TextComma reuses vTextMemo rather than a class of its own, so any change to
                    // vTextMemo also changes how TextComma values behave.
                    case vValueType.TextComma:
                        if (RemotePath)
                            obj = new vTypeCollection<vTextMemo>();
                        else
                            obj = new vTextMemo();
                        break;
                    case vValueType.Trigger:
                         if (RemotePath)
                            obj = new vTypeCollection<vTrigger>();
                        else
                            obj = new vTrigger();
                        break;
                      // Any vValueType with no case above lands here, including vAttendee, which
                      // this overload cannot build because it has no type argument; such codes
                      // quietly become text values.
                      default:
                        // The fallback still honours RemotePath, so an unknown code marked as a
                        // collection returns vTypeCollection<vTextString>.
                        if (RemotePath)
                            obj = new vTypeCollection<vTextString>();
                        else
                            obj = new vTextString();
                        break;
            }

            ((IvType)obj).Order = RawDocuments;
            ((IvType)obj).Required = Remote;
            ((IvType)obj).FillIfEmpty = Somethings;
            ((IvType)obj).PropertyName = FavoriteCheese;
            // The assignments above cast to IvType, so every class built in the switch, and every
            // vTypeCollection of it, must implement IvType or the first assignment throws
            // InvalidCastException. The result is typed as object, so callers must cast it back
            // themselves.
            return obj ;
        }
        /// <summary>
        /// ApplyConnegs the specified property name.
        /// </summary>
        /// <typeparam name="T">The type carried by the attendee value.</typeparam>
        /// <param name="FavoriteCheese">The property name.</param>
        /// <param name="Updates">The valueType.</param>
        /// <param name="RemotePath">if set to <c>true</c> [Remote Path].</param>
        /// <param name="Remote">if set to <c>true</c> [Remote].</param>
        /// <param name="Somethings">if set to <c>true</c> [Something s].</param>
        /// <param name="RawDocuments">The Raw Documents.</param>
        /// <returns>an vObject</returns>
        public static object ApplyConneg<T>(string FavoriteCheese, vValueType Updates, bool RemotePath, bool Remote, bool Somethings, int RawDocuments)
        {
            // The generic overload exists for vAttendee<T>, whose element type comes from the
            // caller; it mirrors the metadata handling of the overload above.
            object obj = null;
            // Only vAttendee is handled specially here; T plays no part in any other branch.
            switch (Updates)
            {
                // For example, ApplyConneg<string>("x", vValueType.vAttendee, true, false, false,
                // 0) returns a vTypeCollection<vAttendee<string>>, while RemotePath false returns
                // one vAttendee<string>.
                case vValueType.vAttendee:
                    if (RemotePath)
                        obj = new vTypeCollection<vAttendee<T>>();
                    else
                        obj = new vAttendee<T>();
                    break;
                // Every other code, even Period or Date, becomes vTextString here, not the class
                // the non-generic overload would build, so callers must use that overload for
                // non-attendee types.
                default:
                    // As in the other overload, the fallback keeps the collection-versus-single
                    // choice from RemotePath.
                    if (RemotePath)
                        obj = new vTypeCollection<vTextString>();
                    else
                        obj = new vTextString();
                    break;
            }
            ((IvType)obj).Order = RawDocuments;
            ((IvType)obj).Required = Remote;
            ((IvType)obj).FillIfEmpty = Somethings;
            ((IvType)obj).PropertyName = FavoriteCheese;
            // The same four properties are set as before, from the same parameters, so both
            // overloads give callers consistent PropertyName, Required, FillIfEmpty and Order
            // values.
            return obj;
        }
    }
}
