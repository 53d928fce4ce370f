/*
 * Scans an array of C# source lines once, at construction, to find the namespace, a class or enum
 * name and the summary lines above that type, then formats them into a dated header comment block.
 * The constructor stores the lines and runs AnalysCode, so the properties are filled before any
 * caller reads them. GetHeaderNote joins the summary lines through GetFunctionDesc and fills a
 * fixed template with the namespace, type name, editor and today's date. When nothing matches, the
 * fields stay empty strings and an empty list.
 */
using System.Collections.Generic;
namespace ElsaNo.CodeAssist
{
    public class ReadCSharpCode
    {
        /// <summary>
        /// The caller's array, kept as given; AnalysCode only reads it by index.
        /// </summary>
        private string[] m_Code;

        private string m_Namespace = string.Empty;
        private string m_ClassName = string.Empty;
        private List<string> m_FunctionDesc = new List<string>();

        public ReadCSharpCode(string[] codeLines)
        {
            m_Code = codeLines;
            m_Namespace = string.Empty;
            m_ClassName = string.Empty;
            m_FunctionDesc = new List<string>();

            // Analysis runs here, so ClassName, Namespace and FunctionDesc are ready as soon as
            // the object exists.
            AnalysCode();
        }

        public string ClassName
        {
            get   {      return m_ClassName;          }
        }
        public string Namespace
        {
            get { return m_Namespace; }
        }

        public List<string> FunctionDesc
        {
            get { return m_FunctionDesc; }
        }

        public void AnalysCode()
        {
            string sLine="";
            for (int i = 0; i < m_Code.Length; i++)
            {
                sLine = m_Code[i];
                // A line counts only if it contains "namespace" and, once trimmed, splits on
                // single spaces into exactly two words; "namespace A.B" yields A.B, while
                // "namespace A.B {" splits into three and is skipped. The first match wins.
                if (sLine.IndexOf("namespace") >= 0 && sLine.Trim().Split(' ').Length == 2)
                {
                    string nameSpace = sLine.Trim().Split(' ')[1];
                    if (!string.IsNullOrEmpty(nameSpace))
                    {
                        m_Namespace = nameSpace;
                        break;
                    }
                }
            }

            // This outer loop never breaks, so every later line holding a class or enum overwrites
            // m_ClassName and m_FunctionDesc; the last type found wins.
            for (int i = 0; i < m_Code.Length; i++)
            {
                sLine = m_Code[i];
                if (sLine.IndexOf("class") < 0 && sLine.IndexOf("enum") < 0)
                {
                    continue;
                }
                // Splitting on both space and colon makes "class Foo : Base" and "class Foo:Base"
                // both yield Foo; doubled separators leave empty entries, which the k loop skips.
                string[] lineAry = sLine.Trim().Split(' ', ':');
                for (int j = 0; j < lineAry.Length; j++)
                {
                    bool isFindClassName = false;
                    // Only whole tokens match, so a line passing the IndexOf filter through a word
                    // like "classic" is rejected here.
                    if (lineAry[j] == "class" || lineAry[j] == "enum")
                    {
                        for (int k = j + 1; k < lineAry.Length; k++)
                        {
                            if (lineAry[k] != "")
                            {
                                m_ClassName = lineAry[k];
                                isFindClassName = true;

                                //解析类说明
                                for (int n = i - 3; n >=0; n--)
                                {
                                    // The search starts three lines above the type line and walks
                                    // upward, the usual layout being summary, text, closing tag,
                                    // type. The list is recreated at every step, so it keeps only
                                    // the lines under the nearest "/// <summary>" found, or ends
                                    // empty if none is found.
                                    m_FunctionDesc = new List<string>();
                                    if (m_Code[n].IndexOf("/// <summary>") >= 0 && n +1 < i)
                                    {
                                        for (int l = n + 1; l < i; l++)
                                        {
                                            if (m_Code[l].IndexOf("/// </summary>") >= 0) break;
                                            // Trimming spaces, slashes and tabs from both ends
                                            // turns "    /// Reads data" into "Reads data".
                                            m_FunctionDesc.Add(m_Code[l].Trim(' ', '/', '\t'));
                                        }
                                        break;
                                    }
                                }

                                break;
                            }
                        }

                        if (isFindClassName) break;
                    }
                    if (isFindClassName) break;
                }
            }
        }

        /// <summary>
        /// The first summary line goes right after the tag; each further line starts a new line
        /// with "//" plus tag length minus two spaces. For the 16-character tag that is 2 + 14
        /// columns, aligning the text. With no summary lines, the tag is returned alone.
        /// </summary>
        private string GetFunctionDesc(string functionTag)
        {
            string functionDesc = functionTag;
            if (m_FunctionDesc.Count > 0)
            {
                functionDesc += m_FunctionDesc[0];
            }
            for (int i = 1; i < m_FunctionDesc.Count; i++)
            {
                functionDesc +=
                    "\n//" + "".PadLeft(functionTag.Length - 2, ' ') + m_FunctionDesc[i];
            }
            return functionDesc;
        }

        /// <summary>
        /// 得到类的备注文件内容
        /// </summary>
        public string GetHeaderNote(string editor)
        {
            if (string.IsNullOrEmpty(editor)) editor = "editor@mail.example";

            string funcTag = "// Function :   ";
            funcTag = GetFunctionDesc(funcTag);

            const string tag =
@"
#region Code Descriptions V20061219
//------------------------------------------------------------------------------
// ClassName:   {0}.{1}
{4}
//                  
// Editor   :   {2}
// Edit Date:   {3}
// 
// Reedit by:   
// Edit Note:   
// Edit Date:   
//------------------------------------------------------------------------------
#endregion

";
            // Slots: {0} namespace, {1} type name, {2} editor, {3} today as yyyy-MM-dd, {4} the
            // function lines. An empty namespace leaves the line reading ".Name".
            return string.Format(tag, m_Namespace, m_ClassName, editor
                                 , System.DateTime.Now.ToString("yyyy-MM-dd"), funcTag);
        }

    }
}
