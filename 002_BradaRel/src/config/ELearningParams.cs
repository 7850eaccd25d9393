/*
 * Holds the title, annotation type and URL of one e-learning entry, set once in the constructor
 * and read-only afterwards, plus a color fixed at RGB (12, 133, 63).
 */
using System.Drawing;

namespace BradaRel.config
{
	public class ELearningParams
    {
        public string Title { get; private set; }
        public string AnnotationType { get; private set; }
        public string Url { get; private set; }
        public Color color { get; private set; }

        public ELearningParams(string title, string annotationType, string url)
        {
            Title = title;
            AnnotationType = annotationType;
            Url = url;
            color = Color.FromArgb(12, 133, 63);
        }
    }
}
