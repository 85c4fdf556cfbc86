// Stand-in for the person at the screen (see GuiUser.cs): acting on forms.
using com.torrimex.unipaas.management.gui;

namespace com.torrimex.unipaas.gui
{
    public static partial class GuiUser
    {
        /// <summary>user activate form:TASK : the person activates a form</summary>
        private static void Do_activate(string[] words)
        {
            Events.OnFormActivated(Form(words[1]));
        }

        /// <summary>user check ctrl:TASK.N : the person toggles a check box; its field takes the new value at once</summary>
        private static void Do_check(string[] words)
        {
            MgControlBase ctrl = Control(words[1]);
            string value = ctrl.Text == "1" ? "0" : "1";
            ctrl.Text = value;
            ctrl.ModifiedByUser = true;
            if (ctrl.getField() != null)
                ctrl.getForm().getTask().UpdateFieldValueAndStartRecompute(ctrl.getField(), value, false);
        }

        /// <summary>user resize form:TASK WIDTH HEIGHT : the person gives a form a size</summary>
        private static void Do_resize(string[] words)
        {
            MgFormBase form = Form(words[1]);
            form.UserSize = int.Parse(words[2]) + "," + int.Parse(words[3]);
        }
    }
}
