/*
 * Serializable class with only a parameterless constructor and no members.
 */
using System;
using System.Web;

namespace ConMasManager.Models
{
    [Serializable()]
    public class SearchBase
    {
        public SearchBase() { }
    }
}
