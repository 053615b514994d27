/*
 * Bundles SQL text with its SqlCe parameters; the class is internal, so other assemblies see it
 * only through the read-only IQuarorioQuery.
 */
using System;
using System.Collections.Generic;
using System.Data.SqlServerCe;

namespace QUARORIO.Db
{
    public interface IQuarorioQuery
    {
        string Text { get; }

        IEnumerable<SqlCeParameter> Parameters { get; }
    }

    internal class QuarorioQuery : IQuarorioQuery
    {
        /// <summary>
        /// Shared instance with empty text and null Parameters; code enumerating Parameters must
        /// handle null.
        /// </summary>
        public static readonly QuarorioQuery Empty = new QuarorioQuery(String.Empty, null);

        private readonly string _text;
        private readonly IEnumerable<SqlCeParameter> _parameters;

        /// <summary>
        /// Keeps the caller's references, so later changes to a mutable parameter collection show
        /// through Parameters.
        /// </summary>
        public QuarorioQuery(string text, IEnumerable<SqlCeParameter> parameters)
        {
            _text = text;
            _parameters = parameters;
        }

        #region Properties

        public string Text
        {
            get
            {
                return _text;
            }
        }

        public IEnumerable<SqlCeParameter> Parameters
        {
            get
            {
                return _parameters;
            }
        }
        #endregion
    }
}
