namespace DORVODOR.CoreLib
{
    /// <summary>
    /// Bitness of a Python interpreter's executable.
    /// </summary>
    public enum PythonBitness
    {
        x86,
        x64,
        Unknown,
    }
}
