/*
 * Declares no members of its own, so the direct-chat input cluster edit screen uses the mail
 * model's properties and constructor defaults unchanged.
 */
using System;

using System.ComponentModel.DataAnnotations;
using System.Web;
using Wellarix.BrilaTra.Common;
using Wellarix.BrilaTra.Properties.IRResources;

namespace ConMasManager.Models
{
    [Serializable]
    public class InputReportEditClusterDirectChatModel : InputReportEditClusterMailModel
    {
     
    }
}
