/*
 * Abstract serializable base that the business exceptions derive from.
 */
using System;

namespace TelsaLor.Client.BusinessLayer.Exceptions
{
    [Serializable]
    public abstract class BaseBusinessException : Exception
    {
        protected BaseBusinessException() : base()
        {
        }
    }
}
