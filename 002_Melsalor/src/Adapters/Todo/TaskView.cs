/*
 * A mutable struct holding a task's id, text and done flag; each assignment copies it.
 */
namespace Melsalor.Adapters.Todo
{
    public struct TaskView
    {
        public int Id;
        public string Text;
        public bool IsDone;
    }
}
