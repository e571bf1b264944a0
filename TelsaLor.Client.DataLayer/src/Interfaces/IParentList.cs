/*
 * Parent node that is itself a child and lists its own children.
 */
using System.Collections.Generic;

namespace TelsaLor.Client.DataLayer.Interfaces
{
    public interface IParentList : IChild
    {
        IEnumerable<IChild> Childs { get; }
    }
}
