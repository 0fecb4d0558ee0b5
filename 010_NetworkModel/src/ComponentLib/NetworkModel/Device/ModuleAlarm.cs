/*
 * Describes an alarm by its code, severity, short description and long description, all as
 * read-only strings.
 */
namespace Ixbeza.IEC61131.NetworkModel
{
    public interface IAlarm
    {
        string Code
        {
            get;
        }
        string Severity
        {
            get;
        }
        string Description
        {
            get;
        }
        string LongDescription
        {
            get;
        }  
    }
}
