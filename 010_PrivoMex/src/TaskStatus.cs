using System.Threading.Tasks;

namespace PrivoMex
{
    /// <summary>
    /// Inside PrivoMex this type takes precedence over System.Threading.Tasks.TaskStatus.
    /// </summary>
    public enum TaskStatus
    {
        Due,
        Done,
        In_progress
    }

}
