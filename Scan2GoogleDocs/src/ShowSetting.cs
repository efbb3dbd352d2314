/*
 * Proc does no work and returns zero to its caller.
 */
namespace Scan2GoogleDocs
{
    public class ShowSetting
    {
        public static int Proc()
        {
            return 0;
        }
    }
}
