/*
 * An exception type carrying a bug code, a weight and a list of info lines. It is built through
 * MakeOne, so an existing MonitorException is enriched rather than wrapped again. GetBugDesc
 * renders the code, the inner message and the info lines as indented multi-line text.
 */
using System;
using System.Collections.Generic;
using static ObmeVia.AppPars;
using Obraro;

namespace ObmeVia
{
    public class MonitorException : Exception
    {
        public enumBugCode BugCode { get; set; }
        public List<string> InfoLines { get; private set; }
        public int Weight { get; private set; }

        private MonitorException(enumBugCode code, int weight)
        {
            this.BugCode = code;
            this.InfoLines = new List<string>();
            this.Weight = weight;
        }
        private MonitorException(enumBugCode code, Exception ex, int weight) : base("", ex)
        {
            this.BugCode = code;
            this.InfoLines = new List<string>();
            this.Weight = weight;
        }

        public string GetInfoLine()
        {
            return string.Join(Environment.NewLine, InfoLines);
        }

        public string GetBugDesc()
        {
            // The output is the description, then " [", the full code and "]", then the inner
            // message and each non-empty info line, each on its own line indented by six spaces.
            string str = AppPars.Enums.GetBugDesc(BugCode);
            str += " [" + AppPars.Enums.GetFullBugCode(BugCode)+"]";
            if (InnerException != null)
            {
                str += Environment.NewLine + "      " + InnerException.Message;
            }

            foreach (string e in this.InfoLines)
            {
                if (e != string.Empty)
                {
                    str += Environment.NewLine + "      " + e;
                }
            }

            return str;
        }

        public static void Throw(enumBugCode code, string infoLine, System.Exception ex, int weight, bool throwError = true)
		{
            // With throwError false nothing is created or thrown, so callers can make the throw
            // conditional with one call.
            if (throwError)
            {
                throw MonitorException.MakeOne(code, infoLine, ex, weight);
            }
		}

        public static MonitorException MakeOne(enumBugCode code, string infoLine, System.Exception ex, int weight)
        {
            MonitorException woEx;

            // Without an inner exception, the info line becomes the first entry of a fresh
            // exception.
            if (ex == null)
            {
                woEx = new MonitorException(code, weight);

                woEx.InfoLines.Add(infoLine);

                return woEx;
            }

            if (ex is MonitorException)
            {
                // The same instance is changed and returned: the new code replaces the old one,
                // and the line is added to its list. An old weight of 1 and a new weight of 3 give
                // 3; an old 3 and a new 1 stay 3.
                woEx = ex as MonitorException;

                woEx.InfoLines.Add(infoLine);
                woEx.BugCode = code;

                // als ze allebei 0 zijn ofzo, dan toch gewoon maxen, dan is ie ook niet low.
                woEx.Weight = Math.Max(weight, woEx.Weight);

                return woEx;
            }

            // Any other exception becomes the InnerException of a new MonitorException, whose
            // Message is empty.
            woEx = new MonitorException(code, ex, weight);

            woEx.InfoLines.Add(infoLine);

            return woEx;
        }

    }
}
