/*
 * Builds the Office custom UI XML for the dynamic right-click menu from the annotation under the
 * cursor and the selected words. BuildContextMenu reads the current WordDocument, then appends
 * annotation options and add-to-word-list buttons, with each helper returning an XML fragment. The
 * annotation options are a type label or description submenu, alternatives, replace-all, ignore
 * buttons and word-list removal. Every element gets a fresh GUID-based id, and text is escaped
 * with SecurityElement.Escape. Button tags carry values joined by WordTagSeparator, which the
 * onAction handlers receive.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Security;
using System.Text;
using BradaRel.config;
using BradaRel.diagnostics;
using BradaRel.model;
using BradaRel.model.documentobjects;

namespace BradaRel.controllers
{
    public class CustomUIContextMenuController
    {
        private static readonly ILog log = LogManager.GetLogger(typeof(CustomUIContextMenuController));

        /// <summary>
        /// Joins the fields packed into a button tag, e.g. "word|correctness".
        /// </summary>
        public static readonly string WordTagSeparator = "|";

        private static readonly string ACTION_FORMAT = "onAction = \"{0}\"";
        private static readonly string ICON_FORMAT = "imageMso=\"{0}\"";
        private static readonly string LABEL_FORMAT = "label=\"{0}\"";
        private static readonly string TAG_FORMAT = "tag=\"{0}\"";

        private static readonly string MENU_BEGIN = "<menu  xmlns=\"http://schemas.microsoft.com/office/2009/07/customui\" >";
        private static readonly string MENU_END = "</menu>";

        /// <summary>
        /// Approximate character width at which description text is wrapped into separate comment
        /// buttons.
        /// </summary>
        private static readonly int maxSubmenuLineLength = 40;

        /// <summary>
        /// Maps category key to display name. It is filled from configuration on first use in
        /// GetContextMenuAddableXML and reused for later menus.
        /// </summary>
        private static Dictionary<string, string> addableWordCategories;

        public static string BuildContextMenu()
        {
            StringBuilder contextXml = new StringBuilder();
            contextXml.Append(MENU_BEGIN);
            // Only a WordDocument gets annotation or word options; for anything else the menu
            // holds just the placeholder.
            WordDocument document = KTAddInController.Instance.GetCurrentDocument() as WordDocument;
            if (document != null)
            {
                Annotation annotation = document.GetCurrentSelectedAnnotation();
                string selectedWords = KTAddInController.Instance.GetSelectedWords(false);
                if (annotation != null)
                {
                    AnnotationTypeElement annotationType = KTConfigController.GetConfiguration().AnnotationTypeElements[annotation.Type];
                    if (annotationType != null)
                    {
                        // Annotation options are added only when the type has something to show: a
                        // description, alternatives or a removable word category.
                        if (annotationType.Description != null || annotationType.HasAlternatives || annotationType.RemovableWordCategory)
                        {
                            contextXml.Append(GetAnnotationOptionsXML(annotation, annotationType));
                        }
                    }
                }
                // Add-to-list buttons need a non-empty selection, and categories already annotated
                // at the cursor are excluded.
                if (!string.IsNullOrEmpty(selectedWords))
                {
                    var currentAddableAnnotationCats = document.GetAddableAnnotationCategoriesAt(document.GetCurrentPosition());

                    contextXml.Append(GetContextMenuAddableXML(selectedWords, currentAddableAnnotationCats));
                }
            }
            // Nothing was appended, so a single disabled placeholder button keeps the menu from
            // being empty.
            if (contextXml.ToString().Equals(MENU_BEGIN))
            {
                contextXml.Append(GetButtonCommentXML(true, Properties.Resources.NothingInContextMenu, false));
            }
            contextXml.Append(MENU_END);
            return contextXml.ToString();
        }

        public static string GetAnnotationOptionsXML(Annotation annotation, AnnotationTypeElement annotationType)
        {
            log.InfoFormat("GetAnnotationOptionsXML - adding options for annotation of type '{0}' with text '{1}'", annotationType.Name, annotation.OriginalText);
            StringBuilder buffer = new StringBuilder();
            // A description yields a submenu headed by the display name; without one, the display
            // name is shown as a plain disabled button.
            if (!string.IsNullOrWhiteSpace(annotationType.Description))
            {
                buffer.Append(GetTextOnlySubMenuXML(annotationType.DisplayName, annotationType.Description));
            }
            else
            {
                buffer.Append(GetButtonCommentXML(false, annotationType.DisplayName, false));
            }

            if (annotationType.HasAlternatives)
            {
                buffer.Append(GetAlternativesXML(annotation.Alternatives));

                // The replace-all submenu appears only when there is at least one alternative and
                // the add-in setting allows it.
                if (annotation.Alternatives.Count > 0 && KTAddInController.Instance.ShowReplaceAllInContextMenu())
                {
                    buffer.Append(GetSubMenuXML(Properties.Resources.ReplaceAllLabel, annotation.Alternatives));
                }
            }

            if (KTConfigController.GetConfiguration().ShowLocalIgnoreButtons)
            {
                // The first ignore button starts a new group with a separator; the other two
                // follow in the same group.
                buffer.Append(GetContextMenuButtonXML(true, Properties.Resources.IgnoreOnceLabel, string.Empty, "IgnoreOnce"));
                buffer.Append(GetContextMenuButtonXML(false, Properties.Resources.IgnoreAllLabel, string.Empty, "IgnoreAll"));
                buffer.Append(GetContextMenuButtonXML(false, Properties.Resources.RemoveWordLabel, string.Empty, "RemoveWord"));
            }

            if (annotationType.RemovableWordCategory && KTAddInController.Instance.ShowPersonalWordListOptions())
            {
                buffer.Append(GetContextMenuRemovableXML(annotation.OriginalText, annotation.Reason, annotationType));
            }
            return buffer.ToString();
        }

        public static string GetAlternativesXML(List<Alternative> alternatives)
        {
            log.InfoFormat(
                "GetAlternativesXML alternatives: [{0}]",
                string.Join(", ", alternatives.Select(a => a.Value))
            );

            StringBuilder contextXml = new StringBuilder();
            // The first alternative gets a separator, and each button's tag is the alternative
            // text, passed to AlternativeClick. An empty list yields a disabled "no suggestions"
            // line instead.
            if (alternatives.Count > 0)
            {
                bool first = true;
                foreach (Alternative alternative in alternatives)
                {
                    contextXml.Append(GetContextMenuButtonXML(first, alternative.Value, "SmartArtRightToLeft", "AlternativeClick", alternative.Value));
                    first = false;
                }
            }
            else
            {
                contextXml.AppendFormat(GetButtonCommentXML(true, Properties.Resources.NoSuggestions, false));
            }
            return contextXml.ToString();
        }

        private static string GetContextMenuAddableXML(string selectedWords, HashSet<string> currentAddableAnnotationCats)
        {
            log.InfoFormat(
                "GetContextMenuAddableXML - Adding options for selected words '{0}' with current categories: [{1}]",
                selectedWords,
                string.Join(", ", currentAddableAnnotationCats)
            );            
            
            if (addableWordCategories == null)
            {
                addableWordCategories = KTConfigController.GetConfiguration().GetAddableWordCategories();
            }

            bool first = true;

            StringBuilder contextXml = new StringBuilder();

            foreach (var cat in addableWordCategories)
            {
                // Skips categories already present at the cursor and treats correctness and
                // readability as exclusive: if one is present, neither is offered. Example:
                // current {readability} hides both, leaving the other configured categories.
                if (!currentAddableAnnotationCats.Contains(cat.Key))
                {
                    if (!(cat.Key.Equals("correctness") && currentAddableAnnotationCats.Contains("readability")))
                    {
                        if (!(cat.Key.Equals("readability") && currentAddableAnnotationCats.Contains("correctness")))
                        {
                            // Correctness keeps the selection's case; every other category gets it
                            // lower-cased. The tag is words then category key, e.g.
                            // "foo|readability".
                            string selectedWordsForCat = cat.Key.Equals("correctness") ? selectedWords : selectedWords.ToLower();

                            contextXml.Append(
                                GetContextMenuButtonXML(
                                    first,
                                    ReplaceLabelPlaceholder(Properties.Resources.WordAddLabel, cat.Value),
                                    "OutlineExpand",
                                    "SubmitUnmarkedWord",
                                    string.Join(WordTagSeparator, selectedWordsForCat, cat.Key)
                                )
                            );
                            first = false;
                        }
                    }
                }
            }

            return contextXml.ToString();
        }

        private static string GetContextMenuRemovableXML(string annotationText, string annotationReason, AnnotationTypeElement annotationType)
        {
            log.InfoFormat(
                "GetContextMenuRemovableXML - annotationText: '{0}', annotationReason: '{1}', annotationType: '{2}'",
                annotationText, annotationReason, annotationType.Name);
            

            string wordCategory = KTConfigController.GetConfiguration().GetAnnotationTypeWordCategory(annotationType.Name);

            StringBuilder contextXml = new StringBuilder();
            // Offered only when configuration maps the annotation type to a word category and
            // word-list options are enabled.
            if(!string.IsNullOrEmpty(wordCategory) && KTAddInController.Instance.ShowPersonalWordListOptions())
            {
                contextXml.Append(
                    GetContextMenuButtonXML(
                        true,
                        ReplaceLabelPlaceholder(Properties.Resources.WordRemoveLabel, wordCategory),
                        "OutlineCollapse",
                        "SubmitMarkedWord",
                        string.Join(
                            WordTagSeparator,
                            annotationText,
                            annotationReason,
                            string.IsNullOrEmpty(annotationType.WordCategory) ? annotationType.Name : annotationType.WordCategory,
                            annotationType.Name
                        )
                    )
                );
            }
            return contextXml.ToString();
        }

        private static string GetContextMenuButtonXML(bool beginGroup, string caption, string icon, string handler, string tag = "")
        {
            log.InfoFormat("GetContextMenuButtonXML - caption: '{0}', icon: {1}, handler: {2}", caption, icon, handler);
            StringBuilder contextXml = new StringBuilder();
            if (beginGroup)
            {
                // beginGroup inserts a separator before the button.
                contextXml.Append(GetSeperatorXML());
            }

            // A new GUID per call keeps ids distinct even when the same caption appears twice.
            // Empty icon, handler or tag values drop that attribute entirely.
            contextXml.AppendFormat("<button label=\"{0}\" id=\"{1}\" {2} {3} {4} />",
                ReplaceAmpersandToShowInMenu(caption),
                "AlternativeButton" + Guid.NewGuid().ToString(),
                GetFormattedValueXML(icon, ICON_FORMAT),
                GetFormattedValueXML(handler, ACTION_FORMAT),
                GetFormattedValueXML(tag, TAG_FORMAT)
            );
            return contextXml.ToString();
        }

        private static string GetFormattedValueXML(string value, string format)
        {
            // Empty values produce no attribute at all rather than an empty one.
            return string.IsNullOrEmpty(value) ? string.Empty : string.Format(format, FilterIllegalXmlCharacters(value));
        }

        private static string GetButtonCommentXML(bool beginGroup, string comment, bool active = true, string icon = "")
        {
            log.InfoFormat("GetButtonCommentXML - comment: '{0}'", comment);
            StringBuilder contextXml = new StringBuilder();
            if (beginGroup)
            {
                contextXml.Append(GetSeperatorXML());
            }

            // When active is false the label is rendered as a disabled button, as used for
            // headings and notices.
            contextXml.AppendFormat("<button label=\"{0}\" id=\"{1}\" {2} enabled=\"{3}\" />",
                ReplaceAmpersandToShowInMenu(comment),
                "CommentButton" + Guid.NewGuid().ToString(),
                GetFormattedValueXML(icon, ICON_FORMAT),
                active ? "true" : "false"
            );
            return contextXml.ToString();
        }

        private static string GetSeperatorXML()
        {
            return string.Format("<menuSeparator id=\"{0}\" />", "Seperator" + Guid.NewGuid().ToString());
        }

        private static string GetSubMenuXML(string caption, List<Alternative> alternatives)
        {
            log.InfoFormat("GetSubMenuXML - caption: {0}", caption);
            StringBuilder contextXml = new StringBuilder();
            // Nested menu whose buttons call ReplaceAll with the alternative as tag; an empty list
            // gives a submenu without buttons.
            contextXml.Append(string.Format("<menu id=\"{0}\" {1} >", "SubMenu" + Guid.NewGuid().ToString(), GetFormattedValueXML(caption, LABEL_FORMAT)));
            contextXml.Append(GetSubMenuButtonsXML(alternatives));
            contextXml.Append(MENU_END);
            return contextXml.ToString();
        }

        private static string GetSubMenuButtonsXML(List<Alternative> alternatives)
        {
            StringBuilder contextXml = new StringBuilder();
            if (alternatives.Count > 0)
            {
                foreach (Alternative alternative in alternatives)
                {
                    contextXml.Append(GetContextMenuButtonXML(false, alternative.Value, "SmartArtRightToLeft", "ReplaceAll", alternative.Value));
                }
            }
            return contextXml.ToString();
        }

        private static string GetTextOnlySubMenuXML(string caption, string text)
        {
            log.InfoFormat("GetTextOnlySubMenuXML - caption: {0}", caption);
            StringBuilder contextXml = new StringBuilder();
            contextXml.Append(string.Format("<menu id=\"{0}\" {1} >", "SubMenu" + Guid.NewGuid().ToString(), GetFormattedValueXML(caption, LABEL_FORMAT)));
            contextXml.Append(GetTextSubMenuXML(text));
            contextXml.Append(MENU_END);
            return contextXml.ToString();
        }

        /// <summary>
        /// Wraps text into lines of about 40 characters, each emitted as an enabled comment button,
        /// with the Info icon on the first. Tabs are removed and newlines become spaces before
        /// wrapping.
        /// </summary>
        private static string GetTextSubMenuXML(string text)
        {
            bool first = true;
            int startIndex = 0;
            int endIndex = -1;

            StringBuilder textXml = new StringBuilder();
            text = text.Replace("\t", "");
            text = text.Replace("\n", " ");
            for (int i = maxSubmenuLineLength; i < text.Length; i = startIndex + maxSubmenuLineLength)
            {
                endIndex = text.LastIndexOf(" ", i, maxSubmenuLineLength);
                if (endIndex == -1)
                {
                    // With no space in the window, the line runs on to the next space or to the
                    // end of the text, so a long word is never split.
                    endIndex = text.IndexOf(" ", startIndex);
                    if (endIndex == -1)
                    {
                        endIndex = text.Length;
                    }
                }
                if (first)
                {
                    textXml.Append(GetButtonCommentXML(false, text.Substring(startIndex, endIndex - startIndex), true, "Info"));
                    first = false;
                }
                else
                {
                    textXml.Append(GetButtonCommentXML(false, text.Substring(startIndex, endIndex - startIndex), true));
                }
                // Skips the space itself. When endIndex was the text length, this passes the end
                // and no tail is added.
                startIndex = endIndex + 1;
            }
            // Handles a tail shorter than a full line, or the whole text when it has at most 40
            // characters, in which case it gets the Info icon.
            if (startIndex < text.Length)
            {
                if (first)
                {
                    textXml.Append(GetButtonCommentXML(false, text.Substring(startIndex), true, "Info"));
                }
                else
                {
                    textXml.Append(GetButtonCommentXML(false, text.Substring(startIndex), true));
                }
            }
            return textXml.ToString();
        }

        private static string ReplaceLabelPlaceholder(string source, string replacement)
        {
            // Puts a category name into a resource label at its placeholder.
            return source.Replace(Properties.Resources.WordLabelPlaceholder, replacement);
        }
        private static string FilterIllegalXmlCharacters(string value)
        {
            if (string.IsNullOrEmpty(value))
                return value;

            return SecurityElement.Escape(value);
        }
        private static string ReplaceAmpersandToShowInMenu(string value)
        {
            if (string.IsNullOrEmpty(value))
                return value;

            // Ampersands are doubled so the menu shows a literal & instead of an accelerator
            // marker, and the result is then XML-escaped.
            return SecurityElement.Escape(value.Replace("&", "&&"));
        }
    }
}
