/*
 * COM interop view of an MSHTML script element, exposing only its text as a read/write BSTR
 * property under dispatch id 1006, which is also the default member.
 */
namespace mshtml
{
    using System;
    using System.Reflection;
    using System.Runtime.InteropServices;

    [ComImport, Guid("3050F28B-98B5-11CF-BB82-00AA00BDCE0B"), TypeLibType(0x1050), DefaultMember("text")]
    public interface IHTMLScriptElement
    {
        string text
        {
            [DispId(1006)]
            [return: MarshalAs(UnmanagedType.BStr)]
            get;
            [DispId(1006)]
            [param: In]
            [param: MarshalAs(UnmanagedType.BStr)]
            set;
        }
    }
}
