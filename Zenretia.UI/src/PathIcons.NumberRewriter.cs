namespace Zenretia.UI
{
    using System;
    using System.Globalization;
    using System.Text.RegularExpressions;
    
    
    public static partial class PathIcons
    {
        [Serializable]
        internal sealed class NumberRewriter
        {
            public static MatchEvaluator Evaluator;

            public static readonly NumberRewriter Instance = new NumberRewriter();

            internal string RewriteNumber(Match m)
            {
                double size16;
                if (double.TryParse(m.Value, NumberStyles.Float, CultureInfo.InvariantCulture, out size16)) 
                {
                    return size16.ToString(CultureInfo.InvariantCulture);
                }
                else
                {
                    return m.Value;
                }
            }
        }
    }
}
