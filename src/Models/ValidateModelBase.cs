/*
 * Provides IDataErrorInfo validation driven by data-annotation attributes on derived classes. When
 * a binding asks the indexer about a property, the indexer runs that property's attributes,
 * records the property in DataErrors if it fails and removes it if it passes. IsValidated reads
 * that record.
 */
using GalaSoft.MvvmLight;
using System.Collections.Generic;
using System.ComponentModel;
using System.ComponentModel.DataAnnotations;
using System.Linq;

namespace NordaRo.Models
{
    public class ValidateModelBase : ObservableObject, IDataErrorInfo
    {
        private Dictionary<string, string> DataErrors { get; set; } = new Dictionary<string, string>();

        public ValidateModelBase()
        {
        }

        public bool IsValidated
        {
            get
            {
                // Only properties already queried through the indexer appear in DataErrors, so
                // before any binding asks, this returns true even for a model with empty Required
                // fields.
                return DataErrors == null || !(DataErrors.Count > 0);
            }
        }

        public string this[string columnName]
        {
            get
            {
                ValidationContext context = new ValidationContext(this, null, null)
                {
                    MemberName = columnName
                };
                List<ValidationResult> results = new List<ValidationResult>();
                // The value is read by reflection, so columnName must name a public property of
                // the derived type. Otherwise GetProperty returns null and GetValue throws.
                Validator.TryValidateProperty(GetType().GetProperty(columnName).GetValue(this, null), context, results);
                if (results.Count > 0)
                {
                    // When several attributes fail, their messages are joined line by line into
                    // one message.
                    string message = string.Join(System.Environment.NewLine, results.Select(r => r.ErrorMessage).ToArray());
                    AddDic(DataErrors, columnName, message);
                    return message;
                }
                else
                {
                    RemoveDic(DataErrors, context.MemberName);
                    return null;
                }
            }
        }

        public string Error
        {
            get
            {
                return null;
            }
        }

        private void RemoveDic(Dictionary<string, string> dics, string dicKey)
        {
            dics.Remove(dicKey);
        }

        private void AddDic(Dictionary<string, string> dics, string dicKey)
        {
            if (!dics.ContainsKey(dicKey))
            {
                dics.Add(dicKey, "");
            }
        }

        private void AddDic(Dictionary<string, string> dics, string dicKey, string dicValue)
        {
            if (!dics.ContainsKey(dicKey))
                dics.Add(dicKey, dicValue);
        }

    }
}
