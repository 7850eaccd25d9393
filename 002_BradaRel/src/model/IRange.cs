namespace BradaRel.model
{
    /// <summary>
    /// Something that lives on a Word range.
    /// </summary>
    public interface IRange
    {
        Microsoft.Office.Interop.Word.Range Range { get; set; }
    }
}
