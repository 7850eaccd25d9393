/*
 * Evaluates whether a property of a Word document satisfies a condition written as text. A name
 * found in the built-in table is read from the built-in collection, and any other name is read
 * from the custom collection. The fetched value and its Office type then select a comparison.
 * Numbers, floats, dates and booleans accept an optional leading operator such as >= or <>, and
 * otherwise test for equality. String properties treat the condition as a regular expression, and
 * an exception escaping the lookup or comparison surfaces as a null result.
 */
using BradaRel.controllers;
using BradaRel.diagnostics;
using BradaRel.util;
using Microsoft.Office.Core;
using Microsoft.Office.Interop.Word;
using System;
using System.Collections.Generic;
using System.Text.RegularExpressions;

namespace BradaRel.model
{
    public class WordDocumentProperties
    {
        private static readonly ILog log = LogManager.GetLogger(typeof(WordDocumentProperties));

        /// <summary>
        /// Word document whose property collections are read; it is held until this object is
        /// finalized.
        /// </summary>
        private Document Document;

        /// <summary>
        /// Maps the names callers pass to Word's built-in property identifiers. Lookup is
        /// case-sensitive, so a name such as "title" misses this table and is searched among the
        /// custom properties instead.
        /// </summary>
        private static Dictionary<string, WdBuiltInProperty> supportedBuiltInProperties = new Dictionary<string, WdBuiltInProperty>
        {
                {"Title",WdBuiltInProperty.wdPropertyTitle},
                {"Subject",WdBuiltInProperty.wdPropertySubject},
                {"Author",WdBuiltInProperty.wdPropertyAuthor},
                {"Keywords",WdBuiltInProperty.wdPropertyKeywords},
                {"Comments",WdBuiltInProperty.wdPropertyComments},
                {"Template",WdBuiltInProperty.wdPropertyTemplate},
                {"Last author",WdBuiltInProperty.wdPropertyLastAuthor},
                {"Creation date",WdBuiltInProperty.wdPropertyTimeCreated},
                {"Category",WdBuiltInProperty.wdPropertyCategory},
                {"Format",WdBuiltInProperty.wdPropertyFormat},
                {"Manager",WdBuiltInProperty.wdPropertyManager},
                {"Company",WdBuiltInProperty.wdPropertyCompany}
        };

        public WordDocumentProperties(Document document)
        {
            this.Document = document;
        }

        /// <summary>
        /// On finalization the held document is passed to ComObjectController.Cleanup and the field
        /// is cleared.
        /// </summary>
        ~WordDocumentProperties()
        {
            if (Document != null)
            {
                ComObjectController.Cleanup(Document);
                Document = null;
            }
        }

        /// <summary>
        /// An empty or null name gives false rather than null. A property that does not exist also
        /// ends as false, because the lookup returns an empty string typed as a string property,
        /// which the string comparison rejects.
        /// </summary>
        public bool? DocumentPropertyMatches(string propertyName, string value)
        {
            if (string.IsNullOrEmpty(propertyName))
            {
                return false;
            }

            if (supportedBuiltInProperties.ContainsKey(propertyName))
            {
                return BuiltInDocumentPropertyMatches(supportedBuiltInProperties[propertyName], value);
            }
            else
            {
                return CustomDocumentPropertyMatches(propertyName, value);
            }
        }

        /// <summary>
        /// Reads one property by name or built-in identifier and returns its value together with
        /// its Office type.
        /// </summary>
        private Tuple<object, MsoDocProperties> getDocumentProperty<T>(T propertyName, DocumentProperties properties)
        {
            try
            {
                if (properties != null)
                {
                    var docProperty = properties[propertyName];
                    return Tuple.Create(docProperty.Value, docProperty.Type);
                }
            }
            catch (Exception ex)
            {
                log.InfoFormat("Document property with name {0} cannot be found.", propertyName);
            }

            // Reached when the collection is null or the indexer throws, for example on an unknown
            // custom name, so callers see a missing property as a non-match rather than an error.
            return Tuple.Create<object, MsoDocProperties>(string.Empty, MsoDocProperties.msoPropertyTypeString);
        }

        public Tuple<object, MsoDocProperties> GetBuiltInDocumentProperty(WdBuiltInProperty propertyName)
        {
            return getDocumentProperty(propertyName, Document.BuiltInDocumentProperties);
        }

        /// <summary>
        /// Null signals an exception outside the guarded lookup, such as a null Document or a null
        /// value whose Trim fails. False means the property was read but did not satisfy the
        /// condition.
        /// </summary>
        public bool? BuiltInDocumentPropertyMatches(WdBuiltInProperty propertyName, string value)
        {
            try
            {
                var property = GetBuiltInDocumentProperty(propertyName);
                return documentPropertyMatches(property, value);
            }
            catch
            {
                return null;
            }
        }

        public Tuple<object, MsoDocProperties> GetCustomDocumentProperty(string propertyName)
        {
            return getDocumentProperty(propertyName, Document.CustomDocumentProperties);
        }

        /// <summary>
        /// Same contract as BuiltInDocumentPropertyMatches, reading from the custom collection by
        /// name.
        /// </summary>
        public bool? CustomDocumentPropertyMatches(string propertyName, string value)
        {
            try
            {
                var property = GetCustomDocumentProperty(propertyName);
                return documentPropertyMatches(property, value);
            }
            catch
            {
                return null;
            }
        }

        private bool? documentPropertyMatches(Tuple<object, MsoDocProperties> property, string desiredValue)
        {
            if (property == null)
                return null;

            return documentPropertyMatches(property.Item1, property.Item2, desiredValue);
        }

        /// <summary>
        /// The condition is trimmed first so that leading spaces do not hide an operator. Each case
        /// requires the boxed value to be of the type Word supplies for that property type; a value
        /// of another type, or any property type not listed, yields false.
        /// </summary>
        private bool documentPropertyMatches(object propertyValue, MsoDocProperties type, string desiredValue)
        {
            desiredValue = desiredValue.Trim();

            switch (type)
            {
                case MsoDocProperties.msoPropertyTypeBoolean:
                    bool? boolValue = propertyValue as bool?;
                    if (boolValue != null && boolValue.HasValue)
                        return applyOperation(desiredValue, boolValue.Value);
                    else return false;
                // Only the calendar date is compared, because the time of day is dropped and the
                // value compares as midnight of that day.
                case MsoDocProperties.msoPropertyTypeDate:
                    DateTime? dateValue = propertyValue as DateTime?;
                    if (dateValue != null && dateValue.HasValue)
                        return applyOperation(desiredValue, dateValue.Value.Date);
                    else return false;
                case MsoDocProperties.msoPropertyTypeFloat:
                    // Float properties arrive boxed as double and are narrowed to float before
                    // comparison.
                    float? floatValue = (float?)(propertyValue as double?);
                    if (floatValue != null && floatValue.HasValue)
                        return applyOperation(desiredValue, floatValue.Value);
                    else return false;
                case MsoDocProperties.msoPropertyTypeNumber:
                    int? intValue = propertyValue as int?;
                    if (intValue != null && intValue.HasValue)
                        return applyOperation(desiredValue, intValue.Value);
                    else return false;
                // The condition is used as a regular expression pattern, and IsMatch succeeds on a
                // match anywhere in the value. So "report" matches "Quarterly report" unless the
                // pattern is anchored with ^ or $. An invalid pattern is caught and treated as no
                // match.
                case MsoDocProperties.msoPropertyTypeString:
                    string stringValue = propertyValue as string;
                    if (!string.IsNullOrEmpty(stringValue) && !string.IsNullOrEmpty(desiredValue))
                    {
                        try
                        {
                            var r = new Regex(desiredValue);
                            return r.IsMatch(stringValue);
                        }
                        catch
                        {
                            return false;
                        }
                    }
                    else return false;
            }

            return false;
        }

        private enum Operation
        {
            EqualTo,
            NotEqualTo,
            GreaterThan,
            GreaterThanOrEqualTo,
            LessThan,
            LessThanOrEqualTo
        }

        /// <summary>
        /// The first prefix found wins, so two-character operators must be tested before "&lt;" and
        /// "&gt;". Otherwise "&lt;=5" would be read as "&lt;" with the remainder "=5", which fails
        /// to parse.
        /// </summary>
        private static List<string> operators = new List<string>
        {
            "==","!=","<>","<=", ">=","<", ">"
        };

        /// <summary>
        /// "!=" and "&lt;&gt;" are synonyms for inequality.
        /// </summary>
        private static Dictionary<string, Operation> operationMapping = new Dictionary<string, Operation>
        {
            {"==", Operation.EqualTo},
            {"!=", Operation.NotEqualTo},
            {"<>", Operation.NotEqualTo},
            {">", Operation.GreaterThan},
            {">=", Operation.GreaterThanOrEqualTo},
            {"<", Operation.LessThan},
            {"<=", Operation.LessThanOrEqualTo}
        };

        /// <summary>
        /// Defaults to EqualTo with the text unchanged, so callers that get false still parse the
        /// raw text as a plain value. On a prefix match the operator text is removed and the rest
        /// trimmed; for example "&gt;= 10" gives GreaterThanOrEqualTo and "10".
        /// </summary>
        private bool tryExtractOperation(string valueWithOperation, out Operation operation, out string valueWithoutOperation)
        {
            operation = Operation.EqualTo;
            valueWithoutOperation = valueWithOperation;

            try
            {
                if (!string.IsNullOrWhiteSpace(valueWithOperation))
                {
                    foreach(string op in operators)
                    {
                        if (valueWithOperation.StartsWith(op))
                        {
                            operation = operationMapping[op];
                            valueWithoutOperation = valueWithOperation.Replace(op, "").Trim();
                            return true;
                        }
                    }
                }
            }
            catch { }

            return false;
        }

        /// <summary>
        /// With an operator, a target that does not parse as an int gives false; without one, the
        /// whole text must parse and means equality. Example: a property value of 12 matches "12",
        /// "&lt;=12" and "&gt;10", but not "!=12".
        /// </summary>
        private bool applyOperation(string targetValueWithOperation, int compareValue)
        {
            Operation op;
            string value;

            if (tryExtractOperation(targetValueWithOperation, out op, out value))
            {
                int targetValue;
                if (int.TryParse(value, out targetValue))
                {
                    switch (op)
                    {
                        case Operation.EqualTo:
                            return compareValue == targetValue;
                        case Operation.NotEqualTo:
                            return compareValue != targetValue;
                        case Operation.GreaterThan:
                            return compareValue > targetValue;
                        case Operation.GreaterThanOrEqualTo:
                            return compareValue >= targetValue;
                        case Operation.LessThan:
                            return compareValue < targetValue;
                        case Operation.LessThanOrEqualTo:
                            return compareValue <= targetValue;
                    }
                }
            }
            else if (int.TryParse(value, out int targetValue))
            {
                return compareValue == targetValue;
            }

            return false;
        }

        /// <summary>
        /// Equality and the inclusive comparisons use equalityFloat's relative tolerance instead of
        /// ==. The target is parsed with float.TryParse, which follows the current culture's number
        /// format.
        /// </summary>
        private bool applyOperation(string targetValueWithOperation, float compareValue)
        {
            Operation op;
            string value;

            if (tryExtractOperation(targetValueWithOperation, out op, out value))
            {
                float targetValue;
                if (float.TryParse(value, out targetValue))
                {
                    switch (op)
                    {
                        case Operation.EqualTo:
                            return equalityFloat(compareValue, targetValue);
                        case Operation.NotEqualTo:
                            return !equalityFloat(compareValue, targetValue);
                        case Operation.GreaterThan:
                            return compareValue > targetValue;
                        case Operation.GreaterThanOrEqualTo:
                            return compareValue > targetValue || equalityFloat(compareValue, targetValue);
                        case Operation.LessThan:
                            return compareValue < targetValue;
                        case Operation.LessThanOrEqualTo:
                            return compareValue < targetValue || equalityFloat(compareValue, targetValue);
                    }
                }

            }
            else if (float.TryParse(value, out float targetValue))
            {
                return equalityFloat(compareValue, targetValue);
            }

            return false;
        }

        /// <summary>
        /// Tolerance is 0.0001 times the magnitude of the first argument, the property value. For
        /// 100 the allowed difference is 0.01, so 100.005 counts as equal. A property value of 0
        /// gives zero tolerance, so only an exact 0 is equal.
        /// </summary>
        private bool equalityFloat(float value1, float value2)
        {
            var precision = Math.Abs(value1 * 0.0001f);
            return Math.Abs(value1 - value2) <= precision;
        }

        /// <summary>
        /// The property value reaching here is already truncated to midnight. So a target that
        /// parses with a nonzero time of day never satisfies == and always satisfies !=, while the
        /// ordering operators still work.
        /// </summary>
        private bool applyOperation(string targetValueWithOperation, DateTime compareValue)
        {
            Operation op;
            string value;

            if (tryExtractOperation(targetValueWithOperation, out op, out value))
            {
                DateTime targetValue;
                if (DateTime.TryParse(value, out targetValue))
                {
                    switch (op)
                    {
                        case Operation.EqualTo:
                            return targetValue.Equals(compareValue);
                        case Operation.NotEqualTo:
                            return !targetValue.Equals(compareValue);
                        case Operation.GreaterThan:
                            return compareValue > targetValue;
                        case Operation.GreaterThanOrEqualTo:
                            return compareValue >= targetValue;
                        case Operation.LessThan:
                            return compareValue < targetValue;
                        case Operation.LessThanOrEqualTo:
                            return compareValue <= targetValue;
                    }
                }
            }
            else if (DateTime.TryParse(value, out DateTime targetValue))
            {
                return targetValue.Equals(compareValue);
            }

            return false;
        }

        /// <summary>
        /// Example: a true property matches "true", "== true" and "!= false". A target that
        /// bool.TryParse rejects, such as "yes", gives false.
        /// </summary>
        private bool applyOperation(string targetValueWithOperation, bool compareValue)
        {
            var t = targetValueWithOperation;
            // For true/false only "!=" and "<>" give inequality; any other operator is handled
            // as equality.
            if (tryExtractOperation(targetValueWithOperation, out Operation op, out string ct))
            {
                t = ct;
            }

            if (bool.TryParse(t, out bool targetValue))
            {
                return op == Operation.NotEqualTo ? compareValue != targetValue : compareValue == targetValue;
            }

            return false;
        }
    }
}
