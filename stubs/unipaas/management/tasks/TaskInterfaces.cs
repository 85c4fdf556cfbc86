// Stand-in for the maker's task interfaces (namespace com.torrimex.unipaas.management.tasks).
namespace com.torrimex.unipaas.management.tasks
{
    public interface ITask
    {
        string getTaskTag();
    }

    /// <summary>the runtime's table of tasks, handed to the library at start</summary>
    public interface IMGDataTable
    {
        ITask GetTaskByID(string id);
        ITask GetMainProgByCtlIdx(long contextID, int ctlIdx);
    }
}
