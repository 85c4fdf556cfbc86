// Stand-in for the person at the screen acting on a .NET object (e.g. a .NET control) the application holds.
using System;
using System.Globalization;
using System.Linq;
using System.Reflection;
using com.torrimex.unipaas.dotnet;

namespace com.torrimex.unipaas.gui
{
    public static partial class GuiUser
    {
        /// <summary>user dotnet KEY METHOD WORD… : the object under KEY of the .NET objects collection runs its
        /// public METHOD on the words (converted to its parameters' types), raising the events it raises</summary>
        private static void Do_dotnet(string[] words)
        {
            object obj = DNManager.getInstance().DNObjectsCollection.GetDNObj(int.Parse(words[1]));
            MethodInfo method = obj != null ? obj.GetType().GetMethod(words[2]) : null;
            if (method == null)
                throw new ArgumentException("no .NET object " + words[1] + " with a method " + words[2]);
            method.Invoke(obj, method.GetParameters().Select((p, i) => Convert.ChangeType(words[3 + i], p.ParameterType, CultureInfo.InvariantCulture)).ToArray());
        }
    }
}
