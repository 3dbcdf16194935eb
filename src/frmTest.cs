/*
 * A test dialog that evaluates a typed function call. It takes the name and the text between the
 * first '(' and the last ')', and splits that text into arguments. It then looks up a public
 * instance method declared on RalratixAddIn with the same name, ignoring case, and the same number
 * of parameters. Each string is converted to the matching parameter type, the method is invoked on
 * a new instance, and the result is displayed.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Reflection;
using System.Text;
using System.Windows.Forms;

namespace Ralratix.AcctAddIn
{
    /// <summary>
    /// 测试
    /// </summary>
    internal partial class frmTest : Form
    {
        public frmTest()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Commas inside double quotes do not split. Each piece is then trimmed and loses one pair
        /// of enclosing quotes. For example, "a,b", 3 becomes ["a,b", "3"]. Blank text gives zero
        /// arguments, which matches only parameterless methods.
        /// </summary>
        private static string[] SplitArguments(string Text)
        {
            List<string> vArgs = new List<string>();
            if (Text.Trim() == "")
                return vArgs.ToArray();

            StringBuilder vCurrent = new StringBuilder();
            bool vInQuotes = false;
            foreach (char c in Text)
            {
                if (c == '"')
                    vInQuotes = !vInQuotes;

                if (c == ',' && !vInQuotes)
                {
                    vArgs.Add(vCurrent.ToString());
                    vCurrent.Length = 0;
                }
                else
                {
                    vCurrent.Append(c);
                }
            }
            vArgs.Add(vCurrent.ToString());

            for (int i = 0; i < vArgs.Count; i++)
            {
                string vArg = vArgs[i].Trim();
                if (vArg.Length >= 2 && vArg.StartsWith("\"") && vArg.EndsWith("\""))
                    vArg = vArg.Substring(1, vArg.Length - 2);
                vArgs[i] = vArg;
            }
            return vArgs.ToArray();
        }

        private void btnRun_Click(object sender, EventArgs e)
        {
            try
            {
                txtResult.Text = "";

                string vText = txtFunction.Text.Trim();
                string vName = FormulaBuilder.GetFunctionName(vText);
                int vFrom = vText.IndexOf('(');
                int vTo = vText.LastIndexOf(')');
                // A missing name or missing parentheses gives "#NAME?", the same error text as an
                // unknown function.
                if (vName == "" || vFrom < 0 || vTo < vFrom)
                {
                    txtResult.Text = "#NAME?";
                    return;
                }

                string[] vArgs = SplitArguments(vText.Substring(vFrom + 1, vTo - vFrom - 1));

                MethodInfo vMethod = null;
                foreach (MethodInfo m in typeof(RalratixAddIn).GetMethods(BindingFlags.Public | BindingFlags.Instance | BindingFlags.DeclaredOnly))
                {
                    // The first method whose name and parameter count match is used. Inherited
                    // methods are excluded by DeclaredOnly.
                    if (string.Equals(m.Name, vName, StringComparison.OrdinalIgnoreCase) && m.GetParameters().Length == vArgs.Length)
                    {
                        vMethod = m;
                        break;
                    }
                }
                if (vMethod == null)
                {
                    txtResult.Text = "#NAME?";
                    return;
                }

                ParameterInfo[] vParams = vMethod.GetParameters();
                object[] vValues = new object[vArgs.Length];
                for (int i = 0; i < vArgs.Length; i++)
                {
                    // The invariant culture is used for conversion, so "1.5" parses the same way
                    // in any locale. A failed conversion reaches the general catch.
                    vValues[i] = Convert.ChangeType(vArgs[i], vParams[i].ParameterType, CultureInfo.InvariantCulture);
                }

                object vResult = vMethod.Invoke(new RalratixAddIn(), vValues);
                txtResult.Text = Convert.ToString(vResult);
            }
            catch (TargetInvocationException exc)
            {
                // Errors thrown inside the invoked method arrive wrapped by reflection, so the
                // inner message is shown when there is one.
                MsgBox.ShowError(exc.InnerException != null ? exc.InnerException.Message : exc.Message);
            }
            catch (Exception exc)
            {
                MsgBox.ShowError(exc.Message);
            }
        }
    }
}
