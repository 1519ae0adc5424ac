/*
 * Carries the two identity claims taken from a validated Entra token: preferred_username, and oid,
 * the account's object id.
 */
using Wellarix.BrilaTra.API;
using Wellarix.Standard.Db;
using Wellarix.Standard.Util;
using System.Web;
using System.Data.Common;
using System.IdentityModel.Tokens.Jwt;
using Microsoft.IdentityModel.Tokens;
using System.Security.Cryptography.X509Certificates;
using RestSharp;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using System.Security.Claims;
using System.Web.Mvc;
using Wellarix.Standard.Auth;

namespace Wellarix.BrilaTra.Auth.Azure
{
	public class AzureUser
	{
		/// <summary>
		/// Matched against the meid_upn column of mst_user.
		/// </summary>
		public string PreferredUsername { get; set; }
		/// <summary>
		/// Matched against the meid_oid column of mst_user.
		/// </summary>
		public string Oid { get; set; }
	}
}
