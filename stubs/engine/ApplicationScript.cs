// Stand-in for the native engine's run of an application: reads the application script and carries out
// its lines in order (see README "The application script"): `set` gives engine data, a handler line calls
// the handler registered under that name, `user` plays the person at the screen through the GUI stand-in.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Text;
using com.torrimex.unipaas.gui;
using SharedTypes_Managed;

namespace com.torrimex.rte
{
    class ApplicationScript
    {
        private readonly string _dir;
        private readonly string[] _lines;
        // values kept from earlier calls: $result and the final value of each ref parameter, by name
        private readonly Dictionary<string, object> _kept = new Dictionary<string, object>();
        private int _next;

        private ApplicationScript(string path)
        {
            _lines = File.ReadAllLines(path);
            _dir = Path.GetDirectoryName(Path.GetFullPath(path));
        }

        internal static ApplicationScript Read(string path)
        {
            return new ApplicationScript(path);
        }

        /// <summary>the `set` lines at the top of the script: the engine's settings at start</summary>
        internal void Configure(CoreExecutor core)
        {
            for (; _next < _lines.Length; _next++)
            {
                List<string> words = Split(_lines[_next]);
                if (words.Count > 0 && !words[0].StartsWith("#") && (words[0] != "set" || words.Count != 3))
                    break;
                if (words.Count == 3 && words[0] == "set")
                    core.Set(words[1], Text(words[2]));
            }
        }

        internal void Run(CoreExecutor core)
        {
            for (int i = _next; i < _lines.Length; i++)
            {
                List<string> words = Split(_lines[i]);
                if (words.Count == 0 || words[0].StartsWith("#"))
                    continue;
                try
                {
                    if (words[0] == "set" && words.Count == 3)
                        core.Set(words[1], Text(words[2]));
                    else if (words[0] == "user")
                        GuiUser.Play(words.Skip(1).Select(Text).ToArray());
                    else
                        Call(core, words);
                }
                catch (Exception e)
                {
                    if (e is TargetInvocationException && e.InnerException != null)
                        e = e.InnerException;
                    Console.WriteLine("error: line " + (i + 1) + ": " + e.GetType().Name + ": " + e.Message);
                }
            }
        }

        /// <summary>splits a line into words on blanks; "…" holds blanks</summary>
        internal static List<string> Split(string line)
        {
            var words = new List<string>();
            var word = new StringBuilder();
            bool quoted = false, any = false;
            foreach (char c in line)
            {
                if (c == '"') { quoted = !quoted; any = true; }
                else if (char.IsWhiteSpace(c) && !quoted)
                {
                    if (any) words.Add(word.ToString());
                    word.Clear(); any = false;
                }
                else { word.Append(c); any = true; }
            }
            if (any) words.Add(word.ToString());
            return words;
        }

        /// <summary>a word's text: @file is the text of a file beside the script</summary>
        private string Text(string word)
        {
            return word.StartsWith("@") && word.Length > 1 ? File.ReadAllText(Path.Combine(_dir, word.Substring(1))) : word;
        }

        private void Call(CoreExecutor core, List<string> words)
        {
            string name = words[0];
            Delegate handler;
            if (!RteExecutorEndpoint.Handlers.TryGetValue(name, out handler))
                throw new ArgumentException("unknown handler " + name);
            ParameterInfo[] parameters = handler.GetType().GetMethod("Invoke").GetParameters();
            if (parameters.Length != words.Count - 1)
                throw new ArgumentException(name + " takes " + parameters.Length + " words, not " + (words.Count - 1));

            var args = new object[parameters.Length];
            for (int i = 0; i < parameters.Length; i++)
            {
                Type type = parameters[i].ParameterType.IsByRef ? parameters[i].ParameterType.GetElementType() : parameters[i].ParameterType;
                try { args[i] = Convert(words[i + 1], type); }
                catch (Exception e) { throw new ArgumentException("word '" + words[i + 1] + "' is not a " + type.Name + " for " + parameters[i].Name + " (" + e.Message + ")"); }
            }

            object result;
            try { result = handler.DynamicInvoke(args); }
            catch (TargetInvocationException e)
            {
                Console.WriteLine(name + " !! " + e.InnerException.GetType().Name + ": " + e.InnerException.Message);
                return;
            }
            core.HandlerCalled(name, args);

            var line = new StringBuilder(name + " -> ");
            Type returnType = handler.Method.ReturnType;
            if (returnType == typeof(void)) line.Append("done");
            else if (name == "ExecuteDotNetSnippet") line.Append(ReadInts((IntPtr)result, (int)args[3] + 1));
            else line.Append(Commands.Format(result));
            _kept["result"] = result;
            for (int i = 0; i < parameters.Length; i++)
            {
                string word = words[i + 1];
                bool readBack = parameters[i].ParameterType.IsByRef || word.StartsWith("exp:") || word.StartsWith("bridge:");
                if (!readBack)
                    continue;
                _kept[parameters[i].Name] = args[i];
                line.Append(" " + parameters[i].Name + "=" + ReadBack(word, args[i]));
            }
            Console.WriteLine(line);
        }

        // ---- words to parameter values ----
        private object Convert(string word, Type type)
        {
            if (word.StartsWith("$") && word.Length > 1)
                return _kept[word.Substring(1)];
            if (type == typeof(string))
                return word == "null" ? null : Text(word);
            if (type == typeof(bool))
                return word == "Y" || word == "true" || word == "1" ? true : word == "N" || word == "false" || word == "0" ? false : (object)bool.Parse(word);
            if (type == typeof(char))
                return word == "\\0" ? '\0' : word.Length == 1 ? word[0] : (object)char.Parse(word);
            if (type == typeof(int) && word.StartsWith("size:"))
                return (int)new FileInfo(Path.Combine(_dir, word.Substring(5))).Length + 1;
            if (type == typeof(IntPtr))
                return Native(word);
            return System.Convert.ChangeType(word, type, CultureInfo.InvariantCulture);
        }

        /// <summary>native memory built from a typed word</summary>
        private IntPtr Native(string word)
        {
            int colon = word.IndexOf(':');
            string kind = colon < 0 ? "" : word.Substring(0, colon), rest = colon < 0 ? word : word.Substring(colon + 1);
            switch (kind)
            {
                case "ints":
                case "bools":
                    int[] values = rest.Length == 0 ? new int[0] : rest.Split(',').Select(v => v == "Y" || v == "true" ? 1 : v == "N" || v == "false" ? 0 : int.Parse(v)).ToArray();
                    IntPtr ints = Marshal.AllocHGlobal(Math.Max(4, values.Length * 4));
                    Marshal.Copy(values, 0, ints, values.Length);
                    return ints;
                case "exp":
                    string[] items = rest.Split(';');
                    int size = Marshal.SizeOf(typeof(ManagedExpVal));
                    IntPtr exps = Marshal.AllocHGlobal(size * items.Length);
                    for (int i = 0; i < items.Length; i++)
                        Marshal.StructureToPtr(ExpVal(items[i]), new IntPtr(exps.ToInt64() + i * size), false);
                    return exps;
                case "key":
                    var key = new ManagedDNCollectionKey();
                    key.KeyType = rest.StartsWith("M:") ? ManagedDNCollectionKey.DN_KEY_TYPE.DN_MEMBER_INFO_COLLECTION_KEY : ManagedDNCollectionKey.DN_KEY_TYPE.DN_DOTNET_OBJ_COLLECTION_KEY;
                    key.key = int.Parse(rest.Substring(rest.IndexOf(':') + 1));
                    IntPtr keyPtr = Marshal.AllocHGlobal(Marshal.SizeOf(typeof(ManagedDNCollectionKey)));
                    Marshal.StructureToPtr(key, keyPtr, false);
                    return keyPtr;
                case "bytes":
                    byte[] bytes = File.ReadAllBytes(Path.Combine(_dir, rest));
                    IntPtr buffer = Marshal.AllocHGlobal(bytes.Length + 1);
                    Marshal.Copy(bytes, 0, buffer, bytes.Length);
                    Marshal.WriteByte(buffer, bytes.Length, 0);
                    return buffer;
                case "wstr":
                    return rest.Length == 0 ? IntPtr.Zero : Marshal.StringToHGlobalUni(rest);
                case "bridge":
                    var sample = new BridgeTestClass_M { Str = rest, arr = new sbyte[6] };
                    IntPtr samplePtr = Marshal.AllocHGlobal(Marshal.SizeOf(typeof(BridgeTestClass_M)));
                    Marshal.StructureToPtr(sample, samplePtr, false);
                    return samplePtr;
                default:
                    return new IntPtr(long.Parse(word, CultureInfo.InvariantCulture));
            }
        }

        /// <summary>an expression value ATTR:VALUE (ATTR a StorageAttribute letter; E:KEY a member-info key; ATTR:null a null value)</summary>
        private static ManagedExpVal ExpVal(string item)
        {
            var expVal = new ManagedExpVal();
            expVal.attr = (sbyte)item[0];
            string value = item.Length > 2 ? item.Substring(2) : "";
            if (value == "null")
                expVal.isNull = 1;
            else if (item[0] == 'E')
            {
                expVal.len = 4;
                expVal.data = Marshal.AllocHGlobal(4);
                Marshal.WriteInt32(expVal.data, int.Parse(value));
            }
            else
            {
                expVal.len = value.Length * 2;
                expVal.data = Marshal.StringToHGlobalUni(value);
            }
            return expVal;
        }

        // ---- native memory read back after a call ----
        private static string ReadBack(string word, object value)
        {
            if (!(value is IntPtr))
                return Commands.Format(value);
            var ptr = (IntPtr)value;
            if (ptr == IntPtr.Zero)
                return "0";
            if (word.StartsWith("wstr:"))
                return Marshal.PtrToStringUni(ptr);
            if (word.StartsWith("exp:"))
            {
                int count = word.Split(';').Length, size = Marshal.SizeOf(typeof(ManagedExpVal));
                return string.Join(";", Enumerable.Range(0, count).Select(i => ExpValText((ManagedExpVal)Marshal.PtrToStructure(new IntPtr(ptr.ToInt64() + i * size), typeof(ManagedExpVal)))));
            }
            if (word.StartsWith("bridge:"))
            {
                var sample = (BridgeTestClass_M)Marshal.PtrToStructure(ptr, typeof(BridgeTestClass_M));
                return "{Str=" + sample.Str + " iVar=" + sample.iVar + " bnFlag=" + sample.bnFlag.ToString().ToLower() + " arr="
                       + Encoding.ASCII.GetString(sample.arr.TakeWhile(b => b != 0).Select(b => (byte)b).ToArray()) + " obj.i=" + sample.obj.i + " obj.j=" + sample.obj.j + "}";
            }
            return "0x" + ptr.ToInt64().ToString("x");
        }

        private static string ExpValText(ManagedExpVal expVal)
        {
            string text = (char)expVal.attr + ":";
            if (expVal.isNull == 1)
                return text + "null";
            if (expVal.data == IntPtr.Zero)
                return text;
            if (expVal.attr == (sbyte)'E')
                return text + Marshal.ReadInt32(expVal.data);
            return text + Marshal.PtrToStringUni(expVal.data, expVal.len / 2);
        }

        private static string ReadInts(IntPtr ptr, int count)
        {
            if (ptr == IntPtr.Zero)
                return "0";
            var values = new int[count];
            Marshal.Copy(ptr, values, 0, count);
            return string.Join(",", values);
        }
    }
}
