/*
 * Loads tab-separated config tables stored as Unity TextAssets and turns each text line into a
 * string array of its cells. Readfile loads a table by name from Resources, and ReadfileByData
 * works on an object that is already loaded. ReadConfig runs Readfile and hands each two-column
 * row to a callback. All callers share one instance, which is created on first use.
 */
using UnityEngine;
using System;
using System.Collections.Generic; 


namespace Beacon.Logic
{
    /// <summary>
    /// 配置模块定义
    /// </summary>
    public sealed class Config
    {
        // 单例实例
        private static Config instance = null;
        /// <summary>
        /// 公开静态属性，方便全局访问Config对象
        /// </summary>
        public static Config Instance
        {
            get
            {
                // 在第一次调用时创建实例
                if (instance == null)
                    instance = new Config();
                return instance;
            }
        }

        /// <summary>
        /// 读取配置表，返回配置内容List
        /// </summary>
        /// <param name="path"></param>
        /// <returns></returns>
        public List<string[]> Readfile(string path)
        {
            // Names are relative to a Config folder under Resources, so "items" loads
            // Resources/Config/items.
            path = "Config/" + path;
            TextAsset file = Resources.Load(path) as TextAsset;
            if (file == null)
            {
                Debug.Log("配置表读取 失败：" + path);
                return null;
            }
            if (file.text.Length == 0)
            {
                Debug.Log("配置表读取 内容为空：" + path);
                return null;
            }
            List<string[]> lstData = new List<string[]>();
            // Carriage returns are removed first so that files with Windows line endings split
            // cleanly on newline. A trailing newline leaves an empty last entry, which becomes the
            // one-cell row [""].
            string[] content = file.text.Replace("\r", "").Split('\n');
            if (content.Length <= 2)
            {
                Debug.Log("配置表读取 内容为空：" + path);
                return null;
            }
            // The first two lines are treated as headers and skipped. For example,
            // "a\tb\nc\td\nk\tv" yields the single row ["k","v"], and a text of two lines or fewer
            // returns null.
            for (int i = 2; i < content.Length; i++)
            {
                lstData.Add(content[i].Split('\t'));
            }
            return lstData;
        }

        /// <summary>
        /// 从读取的数据中，装换成可用的数据
        /// </summary>
        /// <param name="data"></param>
        /// <returns></returns>
        public List<string[]> ReadfileByData(UnityEngine.Object data)
        {
            TextAsset file = data as TextAsset;
            if (file == null)
            {
                Debug.Log("配置表读取 失败：");
                return null;
            }
            if (file.text.Length == 0)
            {
                Debug.Log("配置表读取 内容为空：");
                return null;
            }
            List<string[]> lstData = new List<string[]>();
            // Unlike Readfile, this also strips every double quote from the whole text.
            string[] content = file.text.Replace("\"", "").Replace("\r", "").Split('\n');
            if (content.Length <= 2)
            {
                Debug.Log("配置表读取 内容为空：");
                return null;
            }
            // Only the first line is skipped here, but the length check above still returns null
            // for any text of two lines or fewer.
            for (int i = 1; i < content.Length; i++)
            {
                lstData.Add(content[i].Split('\t'));
            }
            return lstData;
        }

        /// <summary>
        /// 读取
        /// </summary>
        public void Read()
        {
        }

        /// <summary>
        /// 对行内容使用func进行解析
        /// </summary>
        /// <param name="str"></param>
        /// <param name="func"></param>
        public void ReadConfig(string str, Func<string[], bool> func)
        {
            // A missing or empty table makes Readfile return null, so nothing is parsed and func
            // is never called.
            List<string[]> lstData = this.Readfile(str);
            if (lstData == null)
            {
                return;
            }
            for (int i = 0; i < lstData.Count; i++)
            {
                string[] line = lstData[i];
                // Only rows with exactly two cells reach func, which leaves out blank rows ([""])
                // and rows with more columns. The bool that func returns is ignored.
                if (line.Length == 2)
                {
                    func.Invoke(line);
                }
            }
        }

    }
}
