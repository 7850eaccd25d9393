namespace BradaRel.eventhandlers
{
    /// <summary>
    /// A target for a thread: DoThis has the shape of ParameterizedThreadStart.
    /// </summary>
    public interface IThreadMethod
    {
        void DoThis(object data);
    }
}
