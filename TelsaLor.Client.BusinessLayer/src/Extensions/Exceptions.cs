using System;

namespace TelsaLor.Client.BusinessLayer.Extensions
{
    public static class Exceptions
    {
        /// <summary>
        /// Gets all the inner messages of an exception, joining them
        /// using <see cref="Environment.NewLine"/> as delimiter. If the exception is an
        /// <see cref="AggregateException"/>, the main exception message isn't relevant.
        /// </summary>
        /// <param name="except">Exception to extract the messages.</param>
        /// <returns>A <see cref="string"/> containing all the inner messages for a given
        /// exception.</returns>
        public static string InnerMessages(this Exception except)
        {
            string message = except is AggregateException ? string.Empty : except.Message;

            for (Exception innerException = except.InnerException; innerException != null;
                innerException = innerException.InnerException)
            {
                message += !string.IsNullOrEmpty(message) ? Environment.NewLine : string.Empty;
                message += innerException.Message;
            }

            return message;
        }
    }
}
