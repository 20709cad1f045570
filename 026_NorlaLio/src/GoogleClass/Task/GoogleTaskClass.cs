/*
 * Empty subclass that holds one task's JSON, filled through InitFields.
 */
using System.Threading.Tasks;

namespace NorlaLio.GoogleClass.Task
{
    public class GoogleTaskClass : GoogleJsonRequestClass
    {
        public GoogleTaskClass()
        {
        }
    }
}
