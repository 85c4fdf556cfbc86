// Stand-in for the maker's runtime context (com.torrimex.unipaas.management.RuntimeContextBase): what the
// library keeps per context; a new context registers itself with the Manager under its id.
using System;
using com.torrimex.unipaas.gui;
using com.torrimex.unipaas.management.gui;
using com.torrimex.util.Xml;

namespace com.torrimex.unipaas.management
{
    public class RuntimeContextBase
    {
        public long ContextID { get; private set; }
        public XmlParser Parser { get; set; }
        public MgFormBase FrameForm { get; set; }
        public int LastClickedMenuUid { get; set; }
        public MgControlBase CurrentClickedCtrl { get; set; }
        public DNException DNException { get; private set; }
        public bool InsertMode { get; private set; }

        public RuntimeContextBase(long contextID)
        {
            ContextID = contextID;
            DNException = new DNException();
            InsertMode = true;
            Manager.AddRuntimeContext(this);
        }

        public void ToggleInsertMode()
        {
            InsertMode = !InsertMode;
            Commands.Invoke("INSERT_MODE", InsertMode);
        }
    }

    /// <summary>the last exception of a .NET call in a context</summary>
    public class DNException
    {
        private Exception _exception;

        public void set(Exception exception) { _exception = exception; }
        public Exception get() { return _exception; }
    }
}
