/*
 * Reads proxy settings from an INI file stored under the user's ApplicationData folder and turns
 * them into a ProxyItem for a given destination address. The private IniFile class parses the file
 * into a flat dictionary keyed as "[section]key" in lower case, and the typed getters read from
 * it. The constructor loads every setting once through Initialize, decoding the user name from
 * Base64 and the password with Windows DPAPI. GetWebProxy then chooses between the system proxy
 * and the manually configured one, depending on the flags loaded earlier.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Net;

namespace MaxBotApi
{
    public class ClassProxy
    {
        /// <summary>
        /// The whole file is parsed once, when TheFile is assigned, and all later lookups read only
        /// the in-memory dictionary.
        /// </summary>
        private class IniFile
        {
            private string theFile = null;

            /// <summary>
            /// Keys have the form "[section]key" in lower case, so lookups ignore case. A repeated
            /// key gets a suffix "~2", "~3" and so on.
            /// </summary>
            private Dictionary<string, string> dictionary = new Dictionary<string, string>();

            public string CommentDelimiter { get; set; }

            public string TheFile
            {
                get
                {
                    return theFile;
                }
                set
                {
                    // Reset comes first, so a path that does not exist leaves an empty dictionary
                    // and TheFile set to null instead of keeping the previous file's values.
                    theFile = null;
                    dictionary.Clear();

                    if (System.IO.File.Exists(value) == true)
                    {
                        theFile = value;

                        using (System.IO.StreamReader reader = new System.IO.StreamReader(theFile))
                        {
                            string line;
                            // Keys that appear before any section header are stored under the
                            // empty section, for example "[]key".
                            string curSection = "";

                            while ((line = reader.ReadLine()) != null)
                            {
                                line = line.Trim();
                                if (line.Length == 0) continue;

                                // A comment is recognised only at the start of a trimmed line, so
                                // "a=1 ;note" keeps " ;note" as part of the value.
                                if (string.IsNullOrEmpty(CommentDelimiter) == false)
                                {
                                    if (line.StartsWith(CommentDelimiter)) continue;
                                }

                                if (line.StartsWith("[") && line.Contains("]"))
                                {
                                    var index = line.IndexOf(']');
                                    // Only the text between the "[" and the first "]" is used, so
                                    // "[Main] extra" sets the section to "Main".
                                    curSection = line.Substring(1, index - 1).Trim();
                                }
                                else if (line.Contains("="))
                                {
                                    var index = line.IndexOf('=');
                                    var key = line.Substring(0, index).Trim();
                                    var val = line.Substring(index + 1).Trim();
                                    // Example: the line "Port = 8080" under [Main] is stored as
                                    // "[main]port" with the value "8080".
                                    var name = string.Format("[{0}]{1}", curSection, key).ToLower();

                                    // One pair of surrounding double quotes is removed, so "\"a
                                    // b\"" becomes a b.
                                    if (val.StartsWith("\"") && val.EndsWith("\""))
                                        val = val.Substring(1, val.Length - 2);

                                    if (dictionary.ContainsKey(name))
                                    {
                                        index = 1;

                                        while (true)
                                        {
                                            // Numbering begins at 2: the first duplicate becomes
                                            // "[main]port~2" and the next "[main]port~3".
                                            // GetAllValues walks the suffixes in the same order.
                                            var newName = string.Format("{0}~{1}", name, ++index);

                                            if (dictionary.ContainsKey(newName) == false)
                                            {
                                                dictionary.Add(newName, val);
                                                break;
                                            }
                                        }
                                    }
                                    else
                                    {
                                        dictionary.Add(name, val);
                                    }
                                }
                            }
                        }
                    }
                }
            }

            public IniFile(string file, string commentDelimiter = ";")
            {
                // CommentDelimiter must be set before TheFile, because the setter reads it while
                // parsing.
                CommentDelimiter = commentDelimiter;
                TheFile = file;
            }

            public IniFile()
            {
                CommentDelimiter = ";";
            }

            public bool TryGetValue(string section, string key, out string value)
            {
                string name;

                // A section that already includes its brackets, such as "[Main]", is accepted as
                // it is. Otherwise brackets are added, and the whole name is lower-cased to match
                // the stored keys.
                if (section.StartsWith("["))
                    name = string.Format("{0}{1}", section, key);
                else
                    name = string.Format("[{0}]{1}", section, key);

                return dictionary.TryGetValue(name.ToLower(), out value);
            }

            public string GetValue(string section, string key, string defaultValue = "")
            {
                string value;

                if (!TryGetValue(section, key, out value))
                    return defaultValue;

                return value;
            }

            public string this[string section, string key]
            {
                get
                {
                    return GetValue(section, key);
                }
            }

            /// <summary>
            /// Returns defaultValue when the key is missing or the text is not numeric. Any number
            /// that parses is clamped to the range minValue to maxValue.
            /// </summary>
            public int GetInteger(string section, string key, int defaultValue = 0, int minValue = int.MinValue, int maxValue = int.MaxValue)
            {
                string value;

                if (!TryGetValue(section, key, out value))
                    return defaultValue;

                var num = 0;

                if (!int.TryParse(value, out num))
                {
                    double dbl;

                    if (!double.TryParse(value, out dbl))
                        return defaultValue;

                    // When the text is not an integer, it is parsed as a double and truncated, so
                    // "8080.9" becomes 8080.
                    num = (int)dbl;
                }

                if (num < minValue) num = minValue;
                if (num > maxValue) num = maxValue;

                return num;
            }

            public double GetDouble(string section, string key, double defaultValue = 0, double minValue = double.MinValue, double maxValue = double.MaxValue)
            {
                string value;

                if (!TryGetValue(section, key, out value))
                    return defaultValue;

                double num;

                if (!double.TryParse(value, out num))
                    return defaultValue;

                if (num < minValue) num = minValue;
                if (num > maxValue) num = maxValue;

                return num;
            }

            public bool GetBoolean(string section, string key, bool defaultValue = false)
            {
                string value;

                if (!TryGetValue(section, key, out value))
                    return defaultValue;

                // Only "0" or text beginning with "f" or "F" (such as "false") reads as false. Any
                // other present value, including an empty one, reads as true.
                return value != "0" && !value.StartsWith("f", true, null);
            }

            /// <summary>
            /// Returns null when the key is absent. Otherwise it returns the first value followed
            /// by each "~n" duplicate in file order, stopping at the first missing suffix.
            /// </summary>
            public string[] GetAllValues(string section, string key)
            {
                string value;
                string name;

                if (section.StartsWith("["))
                    name = string.Format("{0}{1}", section, key).ToLower();
                else
                    name = string.Format("[{0}]{1}", section, key).ToLower();

                if (!dictionary.TryGetValue(name, out value))
                    return null;

                List<string> Result = new List<string>();
                Result.Add(value);

                var index = 1;

                while (true)
                {
                    var nextName = string.Format("{0}~{1}", name, ++index);

                    if (!dictionary.TryGetValue(nextName, out value))
                    {
                        break;
                    }

                    Result.Add(value);
                }

                return Result.ToArray();
            }
        }

        /// <summary>
        /// This fixed byte sequence must match the entropy that was used when the password was
        /// protected, or Unprotect fails.
        /// </summary>
        private static byte[] s_additionalEntropy = Encoding.ASCII.GetBytes("ENTROPY_PLACEHOLDER");

        private static string ToBase64(string value)
        {
            var bytes = Encoding.UTF8.GetBytes(value);
            return Convert.ToBase64String(bytes);
        }

        private static string FromBase64(string value)
        {
            // Text that is not valid Base64 is returned unchanged, so a user name stored as plain
            // text still loads.
            try { return Encoding.UTF8.GetString(Convert.FromBase64String(value)); } catch { return value; }
        }

        /// <summary>
        /// Holds a proxy description produced by GetWebProxy. One of the IsHTTP, IsSOCKS and
        /// IsMTPROTO flags is set to show the protocol.
        /// </summary>
        public class ProxyItem
        {
            public override string ToString()
            {
                if (IsHTTP)
                    return string.Format("HTTP: {0} : {1} => Auth ({2}) => {3} : {4}", Address, Port, Authentication, Username, Password);
                else if (IsSOCKS)
                    return string.Format("SOCKS: {0} : {1} => Auth ({2}) => {3} : {4}", Address, Port, Authentication, Username, Password);
                else
                    return string.Format("Unknown: {0} : {1} => Auth ({2}) => {3} : {4}", Address, Port, Authentication, Username, Password);
            }

            public bool IsHTTP { get; set; } = false;

            public bool IsSOCKS { get; set; } = false;

            public bool IsMTPROTO { get; set; } = false;

            public string Address { get; set; } = "";

            public int Port { get; set; } = 0;

            public bool Authentication { get; set; } = false;

            public string Username { get; set; } = "";

            public string Password { get; set; } = "";
        }

        public bool NoProxy { get; set; } = false;

        public bool SystemProxy { get; set; } = false;

        public bool ManualProxy { get; set; } = false;

        public string Address { get; set; } = "";

        public int Port { get; set; } = 0;

        /// <summary>
        /// Read from the INI file: 0 means HTTP, 1 means SOCKS and 2 means MTPROTO, as GetWebProxy
        /// interprets it.
        /// </summary>
        public int Type { get; set; } = 0;

        public bool Authentication { get; set; } = false;

        public string Username { get; set; } = "";

        public string Password { get; set; } = "";

        public ClassProxy()
        {
            Initialize();
        }

        /// <summary>
        /// Every exception is swallowed, so a missing or unreadable file leaves each property at
        /// its default value.
        /// </summary>
        private void Initialize()
        {
            try
            {
                var AppData = System.IO.Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), "Sherpa RPA Data");
                var Setting = System.IO.Path.Combine(AppData, "Setting");
                var ProxyIniFile = System.IO.Path.Combine(Setting, "proxy.ini");
                IniFile MyIni = new IniFile(ProxyIniFile);

                // All settings are read from the [Main] section. Missing keys fall back to the
                // defaults given here.
                NoProxy = MyIni.GetBoolean("Main", "NoProxy", false);
                SystemProxy = MyIni.GetBoolean("Main", "SystemProxy", false);
                ManualProxy = MyIni.GetBoolean("Main", "ManualProxy", false);
                Address = MyIni.GetValue("Main", "Address", "");
                Port = MyIni.GetInteger("Main", "Port", 0);
                Type = MyIni.GetInteger("Main", "Type", 0);
                Authentication = MyIni.GetBoolean("Main", "Authentication", false);
                Username = FromBase64(MyIni.GetValue("Main", "Username", ""));
                // The stored password is Base64 of DPAPI-protected bytes, and Decrypt returns an
                // empty string when that cannot be undone.
                Password = Decrypt(MyIni.GetValue("Main", "Password", ""));
            }
            catch
            {
            }
        }

        /// <summary>
        /// Undoes Base64 first, then ProtectedData.Unprotect with machine scope and the shared
        /// entropy. The result is decoded as UTF-16 (Encoding.Unicode), so the protected bytes must
        /// have been produced from UTF-16 text.
        /// </summary>
        public static string Decrypt(string text)
        {
            try
            {
                var txtBase64Decode = Convert.FromBase64String(text);
                var data = System.Security.Cryptography.ProtectedData.Unprotect(txtBase64Decode, s_additionalEntropy, System.Security.Cryptography.DataProtectionScope.LocalMachine);
                return Encoding.Unicode.GetString(data);
            }
            catch
            {
                return "";
            }
        }

        /// <summary>
        /// Returns null when neither SystemProxy nor ManualProxy is set, when the system proxy is
        /// not used for this address, or when any step throws, for example on an invalid URI.
        /// </summary>
        public ProxyItem GetWebProxy(string address)
        {
            ProxyItem Result = null;

            try
            {
                var Uri = new Uri(address);

                if (SystemProxy == true)
                {
                    // GetProxy returns the destination URI itself when no proxy applies, so the
                    // comparison below treats an equal result (ignoring a trailing slash) as a
                    // direct connection.
                    var Proxy = WebRequest.DefaultWebProxy.GetProxy(Uri);
                    if (address.TrimEnd('/') != Proxy.ToString().TrimEnd('/'))
                    {
                        Result = new ProxyItem();
                        Result.IsHTTP = true;
                        Result.Address = Proxy.Host;
                        Result.Port = Proxy.Port;
                        // Credentials come from the user-info part of the proxy URI, so
                        // "user:pass@host" gives Username "user" and Password "pass".
                        var vals = Proxy.UserInfo.Split(':');
                        if (vals.Length >= 2)
                        {
                            Result.Authentication = true;
                            Result.Username = vals[0];
                            Result.Password = vals[1];
                        }
                    }
                }
                else if (ManualProxy == true)
                {
                    // Manual settings take the protocol from Type, while the address, port and
                    // credentials below are copied from the properties loaded in Initialize.
                    if (Type == 0) //HTTP
                    {
                        Result = new ProxyItem();
                        Result.IsHTTP = true;
                    }
                    else if (Type == 1) //SOCKS
                    {
                        Result = new ProxyItem();
                        Result.IsSOCKS = true;
                    }
                    else if (Type == 2) //MTPROTO
                    {
                        Result = new ProxyItem();
                        Result.IsMTPROTO = true;
                    }

                    Result.Address = Address;
                    Result.Port = Port;
                    Result.Authentication = Authentication;
                    Result.Username = Username;
                    Result.Password = Password;
                }
            }
            catch
            {
            }

            return Result;
        }
    }
}
