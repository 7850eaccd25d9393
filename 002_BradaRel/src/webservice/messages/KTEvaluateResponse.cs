using BradaRel.config;
using BradaRel.controllers;
using BradaRel.model.documentobjects;
using BradaRel.model.xml.OfficeCheckDocumentResponse;
using System;
using System.Collections.Generic;
using System.Linq;

namespace BradaRel.webservice.messages
{
    /// <summary>
    /// Response on a KTCheckEvaluateRequest to the webservice
    /// </summary>
    public class KTEvaluateResponse : KTMessage<msdocumentresponse>
    {
        public static readonly string LanguageLevelAssignment = "level-label";
        public static readonly string ProblemSizesAssignment = "problem-sizes";
        public static readonly string ModuleLevelRoundedAssignementPrefix = "module-level-rounded-";

        /// <summary>
        /// Create a new KTEvaluateResponse instance
        /// </summary>
        /// <param name="document">the XML results as returned bij the webservice</param>
        public KTEvaluateResponse(msdocumentresponse document)
        {
            this.SetContent(document);
        }

        /// <summary>
        /// Get the annotations of the response nested in a structure parseable by OfficeWordController.
        /// </summary>
        /// <returns>the annotations whose types are accepted in the configuration</returns>
        public List<Annotation> getAnnotations()
        {
            // The filter comes from the configuration on every call, so changing the accepted
            // types there changes the result without a new response.
            List<string> acceptedTypes = KTConfigController.GetConfiguration().GetAnnotationTypeStrings();

            return new List<Annotation>(
                GetContent().annotations.Where(
                    // only get the annotaiton types wched are accepted in the configuration
                    a => acceptedTypes.Contains(a.annotationType)
                    ).Select(
                    a => new Annotation(a))
                );
        }

        /// <summary>
        /// Get the language level of the evaluated text.
        /// </summary>
        /// <returns></returns>
        public string getLanguageLevel()
        {
            // get the assignmenttype with .. it is "level-label"
            if (GetContent().assignments != null)
            {
                foreach (assignment model in GetContent().assignments)
                {
                    if (model.assignmentType != null &&
                        model.labels != null &&
                        model.assignmentType.Equals(LanguageLevelAssignment) &&
                        model.labels.Length > 0)
                    {
                        // Only the first label counts; any further labels on the level-label
                        // assignment are ignored.
                        return model.labels[0].name;
                    }
                }
            }
            // "-" is returned when no usable level-label assignment exists, so callers always get
            // a displayable string, never null.
            return "-";
        }

        /// <summary>
        /// Keys are label names of the problem-sizes assignment, not filtered against the
        /// configured annotation types.
        /// </summary>
        public Dictionary<string, double> getAnnotationTypeScores()
        {
            List<string> annotationTypes = KTConfigController.GetConfiguration().GetAnnotationTypeStrings();
            Dictionary<string, double> result = new Dictionary<string, double>();

            // get the assignmenttype.. It is called 'problem-sizes.
            assignment score = GetContent().assignments?.SingleOrDefault(t => t.assignmentType != null && t.assignmentType.Equals(ProblemSizesAssignment));

            if (score != null && score.labels != null)
            {
                // fill the mapping
                score.labels.ToList().ForEach(l => result.Add(l.name, l.score));
            }
            return result;
        }

        public ELearningParams getELearning()
        {
            KTConfiguration config = KTConfigController.GetConfiguration();
            // E-learning data is returned only when the configuration enables it, even if the
            // response carries a module.
            if (config != null && config.HasELearning)
            {
                var elearningItem = this.GetContent().elearning;
                if (elearningItem != null)
                {
                    var itemsItem = elearningItem.elearningModule;
                    if (itemsItem != null)
                    {
                        return new ELearningParams(itemsItem.title, itemsItem.annotationType, itemsItem.href);
                    }
                }
            }
            return null;
        }

        public Dictionary<string, string> GetModuleLevelRoundedAssignments()
        {
            if (GetContent().assignments != null)
            {
                // Keys are the assignment type with the prefix cut off, e.g.
                // "module-level-rounded-spelling" gives "spelling". Two assignments with the same
                // type make ToDictionary throw.
                return GetContent().assignments.ToList()
                    .Where(a =>
                        !String.IsNullOrEmpty(a.assignmentType)
                        && a.labels != null
                        && a.labels.Length > 0
                        && !String.IsNullOrEmpty(a.labels[0].name)
                        && a.assignmentType.StartsWith(ModuleLevelRoundedAssignementPrefix))
                    .ToDictionary(a => a.assignmentType.Substring(ModuleLevelRoundedAssignementPrefix.Length),
                                  a => a.labels[0].name);
            }

            return new Dictionary<string, string>();
        }
    }
}
