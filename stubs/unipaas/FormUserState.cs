// Stand-in for the maker's form user state store (com.torrimex.unipaas.FormUserState): the size the person
// gave each form, kept in a file of lines FORM=WIDTH,HEIGHT and given back when the form opens again.
using System.Collections.Generic;
using System.IO;
using System.Linq;
using com.torrimex.unipaas.management.gui;

namespace com.torrimex.unipaas
{
    public class FormUserState
    {
        private static readonly FormUserState _instance = new FormUserState();
        private readonly Dictionary<string, string> _states = new Dictionary<string, string>();
        private string _fileName;

        public bool IsDisabled { get; set; }

        public static FormUserState GetInstance() { return _instance; }

        public void Read(string fileName)
        {
            _fileName = fileName;
            if (File.Exists(fileName))
                foreach (string line in File.ReadAllLines(fileName).Where(l => l.Contains("=")))
                    _states[line.Substring(0, line.IndexOf('='))] = line.Substring(line.IndexOf('=') + 1);
        }

        public void Write()
        {
            if (_fileName != null)
                File.WriteAllLines(_fileName, _states.Select(state => state.Key + "=" + state.Value));
        }

        /// <summary>keeps the size the person gave the form</summary>
        public void Save(MgFormBase form)
        {
            if (form.UserSize != null)
                _states[form.ToString()] = form.UserSize;
        }

        internal string Get(MgFormBase form)
        {
            string state;
            return _states.TryGetValue(form.ToString(), out state) ? state : null;
        }
    }
}
