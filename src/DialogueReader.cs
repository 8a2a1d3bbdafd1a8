/*
 * Parses text scripts from the StreamingAssets folder into SilkSpeak entries, each ending at a
 * line that starts with '#'. FindFile reads the script named after an event, where a '(' line
 * opens an entry as its ID. It returns null when the file cannot be opened or read. FindDestiny
 * reads Destiny.txt, where a quoted line opens the entry and no ID is kept. Both methods overwrite
 * the shared reader, path and entry list on every call and return a new array.
 */
using UnityEngine;
using System.IO;
using System.Collections.Generic;
using System.Linq;



public class DialogueReader : MonoBehaviour {

    /// <summary>
    /// One parsed entry; _ID and _Dialogue hold the whole line, including its leading parenthesis
    /// or quote.
    /// </summary>
    public struct SilkSpeak {
        public string _ID;
        public string _Dialogue;
        public string[] _Effects;
    }

    protected StreamReader _reader;
    protected string filePath = string.Empty;
    protected List<SilkSpeak> _Silk = new List<SilkSpeak>();

    /// <summary>
    /// Example: the lines "(Loyal)", a quoted line, one effect line and "#" give one entry with
    /// that ID, that dialogue and a one-item effect array.
    /// </summary>
    public SilkSpeak[] FindFile(string file) {
        filePath = Application.streamingAssetsPath + "/" + file + ".txt";
        try {
            _reader = new StreamReader(filePath);
        } catch {
            Debug.LogError("Could not find " + filePath);
            return null;
        }
        try {
            string input = string.Empty;
            _Silk = new List<SilkSpeak>();
            SilkSpeak tempSilk = new SilkSpeak();
            List<string> tempEffect = new List<string>();
            // True between an entry's ID line and its closing '#'; lines outside that span, and
            // extra ID lines inside it, are ignored.
            bool start = false;
            while(_reader.Peek() >= 0) {
                input = _reader.ReadLine();
                if (input.Length > 0) {
                    switch(input[0]) {
                        case '(':
                        if (!start) {
                            tempSilk._ID = input;
                            start = true;
                        }
                            break;
                        case '"':
                        if (start) {
                            // A later quoted line in the same entry replaces this one.
                            tempSilk._Dialogue = input;
                        }
                            break;
                        case '#':
                        if (start) {
                            start = false;
                            tempSilk._Effects = tempEffect.ToArray();
                            _Silk.Add(tempSilk);
                            tempEffect = new List<string>();
                            tempSilk = new SilkSpeak();
                        }
                            break;
                        // Lines starting with '/' are skipped, as are empty lines by the length
                        // check above.
                        case '/':
                        case '\n':
                            break;
                        // Any other line inside an entry is kept as an effect, in file order.
                        default:
                        if (start) {
                            tempEffect.Add(input);
                        }
                            break;
                    }
                }
            }
            _reader.Close();
            // An entry still open at the end of the file is not returned.
            return _Silk.ToArray();
        } catch {
            Debug.LogError("Error reading script");
            _reader.Close();
            return null;
        }
        
    }

    /// <summary>
    /// Reads Destiny.txt, where a quoted line opens an entry and '#' closes it, so _ID stays null;
    /// a missing file logs an error and returns null.
    /// </summary>
    public SilkSpeak[] FindDestiny() {
        filePath = Application.streamingAssetsPath + "/Destiny.txt";
        if (File.Exists(filePath)) {
            _reader = new StreamReader(filePath);
            string input = string.Empty;
            _Silk = new List<SilkSpeak>();
            SilkSpeak tempSilk = new SilkSpeak();
            List<string> tempEffect = new List<string>();
            bool start = false;
            while (_reader.Peek() >= 0) {
                input = _reader.ReadLine();
                if (input.Length > 0) {
                    switch (input[0]) {
                        case '/':
                        case '\n':
                            break;
                        case '"':
                            if (!start) {
                                tempSilk._Dialogue = input;
                                start = true;
                            }
                            break;
                        case '#':
                            if (start) {
                                tempSilk._Effects = tempEffect.ToArray();
                                tempEffect = new List<string>();
                                _Silk.Add(tempSilk);
                                tempSilk = new SilkSpeak();
                                start = false;
                            }
                            break;
                        // Here '(' lines have no case of their own, so inside an entry they count
                        // as effects.
                        default:
                            if (start) {
                                tempEffect.Add(input);
                            }
                            break;
                    }
                }
            }
            _reader.Close();
            return _Silk.ToArray();
        } else {
            Debug.LogError("Destiny file cannot be found");
            return null;
        }
    }
}
