/*
 * Reads and writes one key's value inside a named section of a line-based settings file. The
 * constructor stores the file path, the section header line and the key. The Svalue getter scans
 * the file and caches any non-empty result. The setter updates that cache and rewrites the whole
 * file, with the new key line placed directly after the section header. A section matches only
 * when a file line equals the stored header text exactly, so the header must include any brackets,
 * and both directions build the key prefix from the key plus a decoded suffix.
 */
using System;using System.Collections.Generic;using System.IO;using System.Text;using System.Windows.Forms;using System.Security.Cryptography;
namespace GetValueFromIni
{
    /// <summary>
    /// Класс вытягивает значение по ключу из любого файла
    /// </summary>
    public class ValFromIni
    {
        /// <summary>
        /// Compared for exact equality against whole file lines; no trimming or case folding is
        /// applied.
        /// </summary>
        private string mvarRootIniName;
        private string mvarKey;
        private string mvarFilePath;
        /// <summary>
        /// Конструктор
        /// </summary>
        /// <param name="iniName">Полный путь к InI файлу</param>
        public ValFromIni(string iniName, string root, string key)
        {
            mvarFilePath = iniName;
            mvarRootIniName = root;
            mvarKey = key;
        }
        /// <summary>
        /// Cache of the last value read or written; an empty string means nothing is cached, so an
        /// empty or missing value is looked up in the file again on every get.
        /// </summary>
        private string sValue = "";
        public string Svalue
        {
            get
            {
                if (sValue != "")
                {
                    return sValue;
                }
                if (!File.Exists(mvarFilePath))
                    return "";
                // Linear scan: fFind turns on at the header line and stays on until the next line
                // starting with a bracket.
                StreamReader sr = new StreamReader(mvarFilePath);
                string iniLineCurrent;
                bool fFind = false;
                string keyStart = mvarKey + Helpers.DecodeBase64("PQA=");
                while ((iniLineCurrent = sr.ReadLine()) != null)
                {
                    if (fFind && iniLineCurrent.StartsWith("["))
                        break;//секция кончилась, ключа в ней нет
                    if (fFind && (iniLineCurrent.StartsWith(keyStart)))
                    {
                        // The offset skips the key's characters and exactly one more, and the rest
                        // of the line is returned as is.
                        sValue = iniLineCurrent.Substring(mvarKey.Length + 1);
                        sr.Close();
                        return sValue;
                    }

                    // The header test runs after the key tests, so the header line itself is never
                    // taken as a key line.
                    if (iniLineCurrent == mvarRootIniName)
                    {
                        fFind = true;
                    }

                }
                sr.Close();
                // A missing section or a missing key both give an empty string, which is not
                // cached.
                return "";

            }
            set
            {
                // The cache is set before any file work, so a later get returns this value even if
                // writing fails.
                sValue = value;
                string keyStart = mvarKey + Helpers.DecodeBase64("PQA=");
                string line = keyStart + value;
                if (File.Exists(mvarFilePath))
                {
                    StreamReader sr = new StreamReader(mvarFilePath);
                    string iniLine;
                    bool fAdd = false;
                    bool fFind = false;
                    bool fSection = false;
                    List<string> arrStr = new List<string>();
                    // Every line is copied into arrStr except key lines inside the matched
                    // section; fAdd defers inserting the new key line until the line after the
                    // header has been read.
                    while ((iniLine = sr.ReadLine()) != null)
                    {
                        // A bracket line ends the matched section, so key lines with the same
                        // prefix in later sections are kept.
                        if (iniLine.StartsWith("["))
                            fSection = false;
                        if (fAdd)
                        {
                            fAdd = false;
                            arrStr.Add(line);
                            fFind = true;
                        }
                        //прежнее значение ключа в секции уже заменено строкой line
                        if (!fSection || !iniLine.StartsWith(keyStart))
                            arrStr.Add(iniLine);

                        // If the header text appears more than once, the new key line is inserted
                        // after each occurrence.
                        if (iniLine == mvarRootIniName)
                        {
                            fAdd = true;
                            fSection = true;
                        }
                    }
                    if (fAdd)//заголовок секции – последняя строка файла
                    {
                        arrStr.Add(line);
                        fFind = true;
                    }
                    sr.Close();
                    try
                    {
                        // FileMode.Create truncates the file and the whole list is written back;
                        // when the header was never found, the header and key line are appended at
                        // the end.
                        FileStream fileStr = new FileStream(mvarFilePath, FileMode.Create);
                        StreamWriter sw = new StreamWriter(fileStr);
                        foreach (string sS in arrStr)
                        {
                            sw.WriteLine(sS);
                        }
                        if (!fFind)
                        {
                            sw.WriteLine(mvarRootIniName);
                            sw.WriteLine(line);
                        }
                        sw.Flush();
                        sw.Close();
                        fileStr.Close();
                    }
                    catch (Exception err)
                    {
                        // Write errors are shown to the user and not rethrown; the cached value
                        // stays updated.
                        MessageBox.Show(err.Message);
                    }
                }
                else
                {
                    // Reached only when the file did not exist at the check; the new file holds
                    // just the header and the key line.
                    FileStream fileStr = new FileStream(mvarFilePath, FileMode.CreateNew);
                    StreamWriter sw = new StreamWriter(fileStr);
                    sw.WriteLine(mvarRootIniName);
                    sw.WriteLine(line);
                    sw.Flush();
                    sw.Close();
                    fileStr.Close();

                }
            }


        }
    }
}
