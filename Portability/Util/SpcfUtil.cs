namespace Intuit.Spc.Foundations.Portability.Util
{
    /// <summary>
    /// Mathematical helpers.
    /// </summary>
    public abstract class SpcfMath
    {
    }

    /// <summary>
    /// An exact decimal number.
    /// </summary>
    public abstract class SpcfDecimal
    {
    }
}
