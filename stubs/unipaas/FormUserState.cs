// Stand-in for the maker's form user state store (com.torrimex.unipaas.FormUserState): the state the person
// gave each form (its size and place), kept in a file.
using System.Collections.Generic;
using System.IO;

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
        }

        public void Write()
        {
        }
    }
}
