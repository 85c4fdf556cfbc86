// Stand-in for the person at the screen: the application script's `user …` lines act through the GUI
// stand-in as the real GUI library would (each verb is a method Do_<verb>(string[] words) of this class).
using System;
using System.Collections.Generic;
using System.Reflection;
using com.torrimex.unipaas.management.gui;
using com.torrimex.unipaas.management.tasks;

namespace com.torrimex.unipaas.gui
{
    public static partial class GuiUser
    {
        // answers queued for the next dialogs (`user answer …`)
        private static readonly Queue<string[]> _answers = new Queue<string[]>();

        public static void Play(string[] words)
        {
            MethodInfo verb = words.Length == 0 ? null : typeof(GuiUser).GetMethod("Do_" + words[0], BindingFlags.NonPublic | BindingFlags.Static);
            if (verb == null)
                throw new ArgumentException("unknown user action " + string.Join(" ", words));
            try
            {
                verb.Invoke(null, new object[] { words });
            }
            catch (TargetInvocationException e)
            {
                throw e.InnerException;
            }
        }

        /// <summary>user answer WORD… : the answer of the next dialog</summary>
        private static void Do_answer(string[] words)
        {
            var answer = new string[words.Length - 1];
            Array.Copy(words, 1, answer, 0, answer.Length);
            lock (_answers)
                _answers.Enqueue(answer);
        }

        /// <summary>a task by its id</summary>
        internal static TaskBase Task(string taskID)
        {
            var task = (TaskBase)Manager.MGDataTable.GetTaskByID(taskID);
            if (task == null)
                throw new ArgumentException("no task " + taskID);
            return task;
        }

        /// <summary>a task's form by its name form:TASK</summary>
        internal static MgFormBase Form(string name)
        {
            MgFormBase form = name.StartsWith("form:") ? Task(name.Substring(5)).getForm() : null;
            if (form == null)
                throw new ArgumentException("no form " + name);
            return form;
        }

        /// <summary>a control by its name ctrl:TASK.N (N counted from 1 in the form's order), or wide:TASK the open wide</summary>
        internal static MgControlBase Control(string name)
        {
            int dot = name.LastIndexOf('.');
            MgControlBase ctrl = name.StartsWith("wide:") ? Form("form:" + name.Substring(5)).getWideControl()
                               : name.StartsWith("ctrl:") && dot > 0 ? Form("form:" + name.Substring(5, dot - 5)).getCtrl(int.Parse(name.Substring(dot + 1)) - 1) : null;
            if (ctrl == null)
                throw new ArgumentException("no control " + name);
            return ctrl;
        }

        /// <summary>the next queued answer; null (the dialog is cancelled) when none is queued</summary>
        internal static string[] NextAnswer()
        {
            lock (_answers)
                return _answers.Count > 0 ? _answers.Dequeue() : null;
        }
    }
}
