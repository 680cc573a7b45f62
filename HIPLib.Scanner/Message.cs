/*
 * Parses a text packet into name/value pairs and turns it back into text. Input counts only if its
 * first line starts with MessageConst.HIP; each later line that matches "name:" with an optional
 * value becomes an entry. ToString writes that header and then one "key:value" line per entry.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Text.RegularExpressions;

namespace HIPLib.Scanner {
    class Message : Dictionary<string, string> {

        Regex _reMessage;

        public Message() {
            // Names may hold letters, digits, '-' and '/', and the value is the trimmed rest of
            // the line. A "name:" line with no value gives an empty string.
            _reMessage = new Regex(@"(?:(?<name>[-a-zA-Z0-9/]+):)(?:\s*(?<value>.+)?)");
        }

        public Message(string input) : this() {
            Init(input);
        }

        void Init(string input) {

            var strings = input.Split('\n');

            // Without the header line the dictionary stays empty.
            if (strings.Length == 0 || strings[0].StartsWith(MessageConst.HIP) == false)
                return;

            for (int i = 1; i < strings.Length; i++) {
                string clean = strings[i].TrimEnd(new char[] { '\r', '\n' });
                var match = _reMessage.Match(clean);
                if (match.Success) {
                    try {
                        var key = match.Result("${name}");
                        var val = match.Result("${value}");
                        // A repeated name makes Add throw, so the first value for a name is kept.
                        Add(key, val);
                    }
                    catch (ArgumentException) {
                        // ignore bad values and offset (for non strict reading)
                    }
                }
            }
        }

        public override string ToString() {
            StringBuilder sb = new StringBuilder();

            sb.AppendLine(MessageConst.HIP);

            foreach (var key in Keys) {
                sb.AppendLine(key + ":" + this[key]);
            }

            return sb.ToString();
        }
    }
}
