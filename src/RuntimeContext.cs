using System;
using System.Collections.Generic;
using com.torrimex.rte.dotnet;
using com.torrimex.rte.gateway;
using com.torrimex.rte.tasks;
using com.torrimex.unipaas;
using com.torrimex.unipaas.gui;
using com.torrimex.unipaas.management;
using com.torrimex.unipaas.management.gui;
using com.torrimex.util;
namespace com.torrimex.rte
{

    /// <summary>
    /// Runtime state for one context. The flags are plain settable properties, and IsSDI is derived
    /// from FrameForm.
    /// </summary>
    class RuntimeContext : RuntimeContextBase
    {
        internal bool IsMDI { get; set; }

        internal bool IsParallel { get; set; }

        internal bool IsClosing { get; set; }

        internal bool IsFirstFormOpened { get; set; }

        internal bool IsSDI
        {
            get
            {
                // False whenever there is no frame form, so IsSDI never throws when no frame has
                // been opened.
                return (FrameForm != null && FrameForm.IsSDIFrame);
            }
        }

        internal bool IsModal { get; set; }

        /// <summary>
        /// Task on which any last action was performed.
        /// </summary>
        internal Task LastFocusedTask { get; set; }

        /// it is used by GetPrevFieldValue to minimize the number of DN instsances created per RuntimeContext instance.
        internal int FieldPrevValueObjectsCollectionkey { get; private set; }

        // it is used by simple dot notation expression evaluation
        internal int ObjectsCollectionkeyResultDNExp { get; private set; }

        internal WebsGWInvoker WebsInvoker { get; }

        /// <summary>
        /// ctor
        /// </summary>
        /// <param name="contextID"></param>
        internal RuntimeContext(long contextID)
            : base(contextID)
        {
            // Two DN collection entries are created once per context and reused.
            // RemoveDNObjectsCollectionEntries releases both together.
            this.FieldPrevValueObjectsCollectionkey = DNManager.CreateDNObjectsCollectionEntry(0, null, null);
            this.ObjectsCollectionkeyResultDNExp = DNManager.CreateDNObjectsCollectionEntry(0, null, null);
            this.IsFirstFormOpened = false;

            this.WebsInvoker = new WebsGWInvoker();
        }

        /// <summary>
        /// remove DNObjectsCollection entries created for evaluation of dot notation expression
        /// </summary>
        internal void RemoveDNObjectsCollectionEntries()
        {
            // Store the DNObjectsCollection entries enabling them to be removed 
            int[] dnObjCollectionKeys = new int[] { this.FieldPrevValueObjectsCollectionkey, this.ObjectsCollectionkeyResultDNExp };
            // One flag per key in dnObjCollectionKeys; all are left false, so the two arrays must
            // stay the same length.
            bool[] resetNewSession = new bool[2];

            DNManager.RemoveDNObjectsCollectionEntries(dnObjCollectionKeys, resetNewSession);
        }

        /// <summary>
        /// creates controls map entries for MDI frame and its controls 
        /// </summary>
        /// <param name="globalMPForm"></param>
        internal void CreateControlsMapEntriesForMDIFrame(MgFormBase globalMPForm)
        {
            if (FrameForm != null)
            {
                // Each control is mapped to its counterpart on globalMPForm: the frame to the
                // form, the status bar to its status bar, and each pane to the pane at the same
                // index.
                Commands.addAsync(CommandType.UPDATE_CTRLS_MAP_ADD, FrameForm, 0, globalMPForm);

                MgStatusBar sb = FrameForm.GetStatusBar(false);
                if (sb != null)
                {
                    MgStatusBar globalMPFormSb = globalMPForm.GetStatusBar(false);
                    Commands.addAsync(CommandType.UPDATE_CTRLS_MAP_ADD, sb, 0, globalMPFormSb);
                    // getPane can return null for an index, so only existing panes are mapped.
                    for (int i = 0; i <= sb.PanesCount; i++)
                    {
                        MgControlBase pane = sb.getPane(i);
                        if (pane != null)
                        {
                            Commands.addAsync(CommandType.UPDATE_CTRLS_MAP_ADD, pane, 0, globalMPFormSb.getPane(i));
                        }
                    }
                }

                // The addAsync calls above only queue commands, and this call flushes them as one
                // batch.
                Commands.beginInvoke();
            }
        }

        /// <summary>
        /// remove controls map entries for MDI frame and its controls 
        /// </summary>
        internal void RemoveControlsMapEntriesForMDIFrame()
        {
            if (FrameForm != null)
            {
                MgStatusBar sb = FrameForm.GetStatusBar(false);
                if (sb != null)
                {
                    // Removal runs in reverse of creation: panes first, then the status bar, then
                    // the frame.
                    for (int i = 0; i <= sb.PanesCount; i++)
                    {
                        MgControlBase pane = sb.getPane(i);
                        if (pane != null)
                        {
                            Commands.addAsync(CommandType.UPDATE_CTRLS_MAP_REMOVE, pane);
                        }
                    }
                    Commands.addAsync(CommandType.UPDATE_CTRLS_MAP_REMOVE, sb);
                }

                Commands.addAsync(CommandType.UPDATE_CTRLS_MAP_REMOVE, FrameForm);

                Commands.beginInvoke();
            }
        }

        /// <summary>
        /// Map the widgets of the frame and its controls to the display-list that is sent to the client
        /// </summary>
        internal void MapWidgets()
        {
            if (FrameForm != null)
            {
                // Unlike the methods above, this queues nothing through addAsync and does not call
                // beginInvoke.
                Commands.MapWidget(FrameForm);

                MgStatusBar sb = FrameForm.GetStatusBar(false);
                if (sb != null)
                {
                    for (int i = 0; i <= sb.PanesCount; i++)
                    {
                        MgControlBase pane = sb.getPane(i);
                        if (pane != null)
                        {
                            Commands.MapWidget(pane);
                        }
                    }
                    Commands.MapWidget(sb);
                }
            }
        }

        /// <summary>
        /// get frame menu and statusbar from client
        /// </summary>
        internal void RefreshMenusAndStatusBar()
        {
            if (FrameForm != null)
            {
                Commands.addAsync(CommandType.GET_FRAME_MENUS, FrameForm);

                // reset the current choice to the original one
                Property p = FrameForm.getProp(PropInterface.PROP_TYPE_CURRENT_CHOICE);
                if (p != null)
                    p.RefreshDisplay(true, int.MinValue, false);

                // SetToolBar runs before GET_TOOLBAR is queued, so the request follows the toolbar
                // update.
                FrameForm.SetToolBar();


                Commands.addAsync(CommandType.GET_TOOLBAR, FrameForm);

                // update the statusbar - it may have been changed by the site program
                RefreshStatusBar();

                // Called after RefreshStatusBar, so one flush covers the menu, toolbar and status
                // bar refresh.
                Commands.beginInvoke();
            }
        }

        /// <summary>
        /// get status bar from client
        /// </summary>
        internal void RefreshStatusBar()
        {
            if (FrameForm != null)
            {
                MgStatusBar statusBar = FrameForm.GetStatusBar(false);
                // update the statusbar - it may have been changed by the site program
                if (statusBar != null)
                {
                    statusBar.RefreshPanes();
                }
            }
        }

        /// <summary>
        /// terminate all the tasks that are related to this Context
        /// </summary>
        internal void TerminateAllTasks()
        {
            // The keys are read once before the loop and tasks are removed by key inside it. Tasks
            // of other contexts are skipped by the ContextID check.
            List<String> tasksKeys = TasksManager.GetKeysFromTasksCollection();

            // iterate from last index
            for (int counter = tasksKeys.Count - 1; 0 <= counter; counter--)
            {
                String key = tasksKeys[counter];
                Task currTask = (Task)RTEmanager.TasksManager.GetTaskByID(key);
                if (currTask != null && currTask.ContextID == ContextID)
                {
                    if (currTask.isMainProg())
                    {
                        // if the current task is the main of the MDI frame then close the frame since the Runtime context itself is getting terminated 
                        if (currTask.getCtlIdx() == 0)
                        {
                            // A main program with control index 0 owns this context's MDI frame,
                            // so the frame is closed before that main program is removed.
                            RTEmanager.TasksManager.CloseMDIFrameForParallelContext(ContextsManager.GetRuntimeContext(this.ContextID));
                        }

                        TasksManager.RemoveMainProgram(this.ContextID, currTask.getCtlIdx());
                    }
                    else
                    {
                        MgFormBase form = currTask.getForm();
                        if (form != null)
                        {
                            // Non-main tasks are only aborted through their form. A task with no
                            // form is still removed from the collection.
                            unipaas.Manager.Abort(form, null);
                        }
                    }
                    // remove the terminated task from the collection
                    TasksManager.RemoveTask(key);
                }
            }
        }


    }
}
