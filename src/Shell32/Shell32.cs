/*
 * Declares the small set of Shell automation COM interfaces the organizer calls. Shell.NameSpace
 * opens a directory as a Folder, and Folder.Items yields its entries, which are cast to
 * FolderItem2. Folder.GetDetailsOf reads one numbered detail column of an entry as a string.
 * TypeIdentifier marks these as local, equivalent copies of the interop types, matched to the real
 * ones by their GUIDs.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.InteropServices;

namespace Shell32
{
    [ComImport, TypeIdentifier, Guid("286E6F1B-7113-4355-9562-96B7E9D64C54")]
    public interface Shell
    {
        [DispId(1610743810)]
        [return: MarshalAs(UnmanagedType.Interface)]
        Folder NameSpace([In, MarshalAs(UnmanagedType.Struct)] object vDir);
    }

    [ComImport, TypeIdentifier, Guid("BBCBDE60-C3FF-11CE-8350-444553540000"), DefaultMember("Title")]
    public interface Folder
    {
        [DispId(1610743812)]
        [return: MarshalAs(UnmanagedType.Interface)]
        FolderItems Items();
        [DispId(1610743817)]
        [return: MarshalAs(UnmanagedType.BStr)]
        string GetDetailsOf([In, MarshalAs(UnmanagedType.Struct)] object vItem, [In] int iColumn);
    }

    [ComImport, TypeIdentifier, Guid("744129E0-CBE5-11CE-8350-444553540000")]
    public interface FolderItems : IEnumerable
    {
        /// <summary>
        /// DispId -4 is the standard enumerator member, and the custom marshaler wraps the returned
        /// IEnumVARIANT so that foreach can walk the items.
        /// </summary>
        [DispId(-4)]
        [return: MarshalAs(UnmanagedType.CustomMarshaler, MarshalType = "System.Runtime.InteropServices.CustomMarshalers.EnumeratorToEnumVariantMarshaler, CustomMarshalers, Version=4.0.0.0, Culture=neutral, PublicKeyToken=b03f5f7f11d50a3a")]
        new IEnumerator GetEnumerator();
    }

    [ComImport, TypeIdentifier, Guid("EDC817AA-92B8-11D1-B075-00C04FC33AA5"), DefaultMember("Name")]
    public interface FolderItem2 : FolderItem
    {
        [DispId(1610743816)]
        bool IsFolder { get; }
    }

    [ComImport, TypeIdentifier, Guid("FAC32C80-CBE4-11CE-8350-444553540000")]
    public interface FolderItem
    {
    }
}
