/*
 * Loads feature definition files once, on first use, into a sorted map keyed by lower-cased
 * feature name, logs the result, then answers lookups from that map. The lazy Instance property
 * triggers the loading constructor, so Has, GetParameter and GetFeatures all read the same shared
 * state, and nothing reloads it later.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace LibConMas {
    /// <summary>
    /// Šg’£B”\‚ÌŠÇ—B
    /// </summary>
    public class Extensions {
        private static readonly string Section = "Extensions";
        private static readonly string NameKey = "Extension";

        private static Extensions instance = null;

        /// <summary>
        /// Sorted by key, so the log listing and GetFeatures return names in the default string
        /// comparer's order.
        /// </summary>
        private IDictionary<string, Dictionary<string, string>> extensions = new SortedDictionary<string, Dictionary<string, string>>( );

        /// <summary>
        /// Instance‚Ìæ“¾
        /// </summary>
        private static Extensions Instance {
            get {
                if(instance == null) {
                    instance = new Extensions( );
                }
                return instance;
            }
        }

        /// <summary>
        /// ƒRƒ“ƒXƒgƒ‰ƒNƒ^
        /// </summary>
        private Extensions( ) {
            // Šg’£B”\’è‹`ƒtƒ@ƒCƒ‹‚Ì“Ç‚Ýž‚Ý
            foreach(string dir in new string[] {
                            @"..\etc\features",
                            @"..\..\..\Package\etc\features",
                        }) {
                // Both folders are relative, so they resolve against the current working
                // directory; files from both are merged into one map.
                if(Directory.Exists(dir)) {
                    foreach(string path in Directory.GetFiles(dir, "*.feature")) {
                        try {
                            // Šg’£B”\“à—e‚Ì“Ç‚Ýž‚Ý
                            Dictionary<string, string> extension = new Dictionary<string, string>( );
                            using(var sr = new StreamReader(path)) {
                                string buffer;
                                while((buffer = sr.ReadLine( )) != null) {
                                    // Lines without '=' are skipped; the first '=' separates key
                                    // from value and the rest are put back, so "Url = a=b" gives
                                    // key "Url" and value "a=b". A repeated key in one file keeps
                                    // its last value.
                                    string[] chunk = buffer.Split('=');
                                    if(2 <= chunk.Length) {
                                        string value = "";
                                        for(int i = 1; i < chunk.Length; i++) {
                                            if(1 < i) {
                                                value += "=";
                                            }
                                            value += chunk[i];
                                        }
                                        extension[chunk[0].Trim( )] = value.Trim( );
                                    }
                                }
                            }
                            // Files lacking the Extension key are ignored. A second file with the
                            // same name makes Add throw ArgumentException, which the catch logs,
                            // so the first definition wins. The name is removed after Add, from
                            // the same dictionary object now stored, so parameters never include
                            // it.
                            if(extension.ContainsKey(NameKey)) {
                                extensions.Add(extension[NameKey].Trim( ).ToLower( ), extension);
                                extension.Remove(NameKey);
                            }
                        } catch(Exception e) {
                            Log.Exception(Section, e);
                        }
                    }
                }
            }

            // Šg’£B”\ˆê——
            Log.Info(Section, "Extensions --------------------------------------");
            foreach(var pair in extensions) {
                Log.Info(Section, "  {0}", pair.Key);
                foreach(var item in pair.Value) {
                    Log.Info(Section, "    {0} : {1}", item.Key, item.Value);
                }
            }
        }

        /// <summary>
        /// ŽwŽ¦‚Ì˜a–¼‚¾‚ÌŠg’£B“‚ª‘¶Ý‚·‚é‚©”»•Ê‚·‚é
        /// </summary>
        /// <param name="name">”»•Ê‚·‚é˜a–¼</param>
        /// <returns>•Ô“š</returns>
        public static bool Has(string name) {
            // Matching is case-insensitive because stored keys are lower-cased; a null name throws
            // NullReferenceException.
            return Instance.extensions.ContainsKey(name.ToLower( ));
        }

        /// <summary>
        /// Šg’£B”\‚Ìƒpƒ‰ƒ[ƒ^‚ðŽæ“¾‚·‚é
        /// </summary>
        /// <param name="name">˜a–¼</param>
        /// <returns>ƒpƒ‰ƒ[ƒ^</returns>
        public static IDictionary<string, string> GetParameter(string name) {
            Dictionary<string, string> value = null;
            if(!Instance.extensions.TryGetValue(name.ToLower( ), out value)) {
                throw new KeyNotFoundException(string.Format("Extension:{0}", name));
            }
            // Returns the stored dictionary itself, so changes made by the caller alter what later
            // calls see.
            return value;
        }

        /// <summary>
        /// Šg’£B”\ˆê——‚ðŽæ“¾‚·‚é
        /// </summary>
        /// <returns>˜a–¼ˆê——</returns>
        public static string[] GetFeatures( ) {
            return Instance.extensions.Keys.ToArray( );
        }

    }
}
