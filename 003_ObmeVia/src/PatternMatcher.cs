namespace ObmeVia
{
    /// <summary>
    /// Wildcard name matcher for exclude lists and seal masks: '*' stands for any run of
    /// characters (none included), '?' for exactly one; every other character must be equal.
    /// </summary>
    public static class PatternMatcher
    {
        public static bool StrictMatchPattern(string expression, string name)
        {
            if (expression == null || name == null) return false;
            return Match(expression, 0, name, 0);
        }

        private static bool Match(string expression, int ex, string name, int nx)
        {
            while (ex < expression.Length)
            {
                char c = expression[ex];
                if (c == '*')
                {
                    // Try every length of the run, the shortest first.
                    for (int i = nx; i <= name.Length; i++)
                    {
                        if (Match(expression, ex + 1, name, i)) return true;
                    }
                    return false;
                }
                if (nx >= name.Length || (c != '?' && c != name[nx])) return false;
                ex++;
                nx++;
            }
            return nx == name.Length;
        }
    }
}
