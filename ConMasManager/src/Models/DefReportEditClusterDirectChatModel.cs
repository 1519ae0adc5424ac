/*
 * Declares no members of its own, so the direct-chat cluster edit screen carries exactly the mail
 * model's state and constructor defaults.
 */
using System;

using System.ComponentModel.DataAnnotations;
using System.Web;
using Wellarix.BrilaTra.Common;
using Wellarix.BrilaTra.Properties.IRResources;

namespace ConMasManager.Models
{
    [Serializable]
    public class DefReportEditClusterDirectChatModel:DefReportEditClusterMailModel
    {
     
    }
}
