namespace Encrypt.Algorithm
{
    /// <summary>
    /// MD5 initializer constants (RFC 1321).
    /// </summary> 
    public enum MD5InitializerConstant: uint
    {
        /// <summary> Initializer A </summary>
        A = 0x67452301,
        /// <summary> Initializer B </summary>
        B = 0xEFCDAB89,
        /// <summary> Initializer C </summary>
        C = 0x98BADCFE,
        /// <summary> Initializer D </summary>
        D = 0x10325476
    }

}
