/*
 * Keeps option settings as a string-to-string dictionary loaded from and saved to a text file of
 * key, tab, value lines in code page 932. LoadFile records the file name that a later Save with no
 * argument writes back to, so a load normally comes first. The typed SetValue and GetValue
 * overloads convert on the way in and out: booleans as "-1" or "0", integers as decimal text, and
 * missing keys give the caller's default.
 */
using System;
using System.Collections.Generic;
using System.Text;
using VelleZo;

namespace HeartyAiCalibration
{
    //こちらは文字コードを自動的にやってくれませんｗ
    public class COptionFile
    {
        //呼び出したときのファイル名記録
        protected string FileName;

        public string[] GetAllKeys()
        {
            // An empty store returns null, not an empty array, so callers must check for null.
            if (Data.Count == 0)
            {
                return null;
            }


            int i;
            string[] ret;
            i = 0;
            ret = new string[Data.Count];
            foreach (string key in Data.Keys)
            {
                ret[i] = key;
                i++;
            }

            return ret;
        }

        //Keyを指定してデータを削除する
        public void DeleteData(string k)
        {
            if (Data.ContainsKey(k))
            {
                Data.Remove(k);
            }
        }

        //ファイルを読み込む
        public void LoadFile(string fn)
        {
            string str;
            // FileName is kept even when opening fails, and Data is not cleared, so loading merges
            // into entries already present.
            FileName = fn;
            bool rd;
            rd = false;

            System.IO.StreamReader srd = null;
            try
            {

                srd = new System.IO.StreamReader(fn, System.Text.Encoding.GetEncoding(932));
                rd = true;

                while (srd.Peek() > -1)
                {
                    str = srd.ReadLine();
                    if (str != "")
                    {
                        // A run of tabs counts as one separator, text after the second field is
                        // ignored, and a line without a value is skipped; a repeated key keeps its
                        // last value.
                        StrToken s = new StrToken(str);
                        string key, disp;
                        key = s.GetNext("\t");
                        if (key != null)
                        {
                            disp = s.GetNext("\t");
                            if (disp != null)
                            {
                                Data[key] = disp;
                            }
                        }
                    }
                }

                srd.Close();


            }
            catch
            {
                // Errors are swallowed; entries read before the failure stay in Data.
                if (rd)
                {
                    srd.Close();
                }
            }


        }

        //Keyの順で整頓して保存
        public void Save(string fn = "")
        {
            // With no name, the path from the last LoadFile is used.
            if (fn == "") fn = FileName;

            System.IO.FileStream fs = System.IO.File.Open(fn, System.IO.FileMode.Create);
            System.IO.StreamWriter sw = new System.IO.StreamWriter(fs, System.Text.Encoding.GetEncoding(932));
            List<string> writeText = new List<string>();

            //keyだけリストしてソート
            foreach (string key in Data.Keys)
            {
                writeText.Add(key);
            }
            // Keys are written in sorted order by the default string comparer, so the output does
            // not depend on insertion order.
            writeText.Sort();

            //書き込み
            foreach (string key in writeText)
            {
                sw.WriteLine(key + "\t" + Data[key]);
            }

            sw.Close();
            fs.Close();
            fs.Dispose();
        }

        //アクセサ
        public void SetValue(string key, object dt)
        {
            // Bool and int arguments bind to the specific overloads below; other types are stored
            // through ToString.
            Data[key] = dt.ToString();
        }

        public void SetValue(string key, bool dt)
        {
            if (dt)
            {
                Data[key] = "-1";
            }
            else
            {
                Data[key] = "0";
            }
        }

        public void SetValue(string key, int dt)
        {
            Data[key] = dt.ToString();
        }

        public string GetValue(string key, string def)
        {

            //キーがなかったらデフォルトを返す
            if (Data.ContainsKey(key))
            {
                // A stored null comes back as an empty string rather than null or the default.
                if (Data[key] == null)
                {
                    return "";
                }
                else
                {
                    return Data[key];
                }
            }
            else
            {
                return def;
            }
        }

        public int GetValue(string key, int def)
        {
            //キーがなかったらデフォルトを返す
            if (Data.ContainsKey(key))
            {
                // Convert.ToInt32 throws FormatException for non-numeric text, and there is no
                // fallback to def here, unlike the bool overload.
                return Convert.ToInt32(Data[key]);
            }
            else
            {
                return def;
            }
        }

        public bool GetValue(string key, bool def)
        {
            bool ret;
            ret = false;

            //キーがなかったらデフォルトを返す
            if (Data.ContainsKey(key))
            {
                string data = Data[key];
                try
                {
                    // Any non-zero integer is true, e.g. "-1" or "1"; "0" is false and non-numeric
                    // text such as "yes" returns def.
                    if (Convert.ToInt32(data) != 0)
                    {
                        ret = true;
                    }
                }
                catch
                {
                    ret = def;
                }
            }
            else
            {
                ret = def;
            }

            return ret;
        }

        //内部データ
        protected Dictionary<string, string> Data = new Dictionary<string, string>();

    }
}
