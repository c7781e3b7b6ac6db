namespace FuzzyString
{
    /// <summary>
    /// FuzzyString Comparison Options.
    /// </summary>
    public enum FuzzyStringComparisonOptions
    {
        /// <summary>
        /// Uses Hamming distance algorithm when computing the string distance between a source string and a target string.
        /// </summary>
        UseHammingDistance,
        /// <summary>
        /// Uses Jaccard distance algorithm when computing the string distance between a source string and a target string.
        /// </summary>
        UseJaccardDistance,
        /// <summary>
        /// Uses Jaro distance algorithm when computing the string distance between a source string and a target string.
        /// </summary>
        UseJaroDistance,
        /// <summary>
        /// Uses Jaro Winkler distance algorithm when computing the string distance between a source string and a target string.
        /// </summary>
        UseJaroWinklerDistance,
        /// <summary>
        /// Uses Levenshtein distance algorithm when computing the string distance between a source string and a target string.
        /// </summary>
        UseLevenshteinDistance,
        /// <summary>
        /// Uses Longest common subsequence algorithm when computing the string distance between a source string and a target string.
        /// </summary>
        UseLongestCommonSubsequence,
        /// <summary>
        /// Uses Longest common substring algorithm when computing the string distance between a source string and a target string.
        /// </summary>
        UseLongestCommonSubstring,
        /// <summary>
        /// Uses Normalized Levenshtein distance algorithm when computing the string distance between a source string and a target string.
        /// </summary>
        UseNormalizedLevenshteinDistance,
        /// <summary>
        /// Uses Overlap Coefficient algorithm when computing the string distance between a source string and a target string.
        /// </summary>
        UseOverlapCoefficient,
        /// <summary>
        /// Uses Ratcliff/Obershelp similarity algorithm when computing the string similarity between a source string and a target string.
        /// </summary>
        UseRatcliffObershelpSimilarity,
        /// <summary>
        /// Uses Sorensen/Dice distance algorithm when computing the string distance between a source string and a target string.
        /// </summary>
        UseSorensenDiceDistance,
        /// <summary>
        /// Uses Tanimoto coefficient algorithm when computing the string distance between a source string and a target string.
        /// </summary>
        UseTanimotoCoefficient,
        /// <summary>
        /// Makes comparison algorithms case sensitive.
        /// </summary>
        CaseSensitive,
    }

    /// <summary>
    /// FuzzyString Comparison Sensitivity.
    /// </summary>
    public enum FuzzyStringComparisonTolerance
    {
        /// <summary>
        /// Configures a strong tolerance between fuzzy results when comparing a source string and a target string.
        /// </summary>
        Strong,
        /// <summary>
        /// Configures a normal tolerance between fuzzy results when comparing a source string and a target string.
        /// </summary>
        Normal,
        /// <summary>
        /// Configures a weak tolerance between fuzzy results when comparing a source string and a target string.
        /// </summary>
        Weak,
        /// <summary>
        /// Uses a manually set custom tolerance value.
        /// </summary>
        Manual,
    }
}
