/*
 * Picks the output operator class for an external system type and passes it the same connection,
 * report, definition, user, terminal and timestamp values. Because ExternalSystemType is a flags
 * enum, a combined value such as GoogleDrive | Box matches no case. Like any unknown value, it
 * yields null, so callers must check the result.
 */
using Wellarix.BrilaTra.Common.Google;
using Wellarix.BrilaTra.Common.Linkage.Box;
using Wellarix.BrilaTra.Common.Linkage.Bim360;
using System;
using Wellarix.Standard.Db;
using Wellarix.BrilaTra.Common.Linkage.IWpro;

namespace Wellarix.BrilaTra.Common.Linkage
{
  public class OutputOperatorFactory
  {
    public static IOutputOperator CreateOperator(ExternalOutputConstants.ExternalSystemType externalSystemType, ConnectionManager cm, int repTopId, int defTopId, string userId, string termId, DateTime now)
    {
      IOutputOperator ret = null;

      switch (externalSystemType)
      {
        case ExternalOutputConstants.ExternalSystemType.GoogleDrive:
          ret = new GoogleDriveOutputOperator(cm, repTopId, defTopId, userId, termId, now);
          break;

        case ExternalOutputConstants.ExternalSystemType.Box:
          ret = new BoxOutputOperator(cm, repTopId, defTopId, userId, termId, now);
          break;

        case ExternalOutputConstants.ExternalSystemType.Bim360:
          ret = new Bim360OutputOperator(cm, repTopId, defTopId, userId, termId, now);
          break;

        case ExternalOutputConstants.ExternalSystemType.IWpro:
          ret = new IWproOutputOperator(cm, repTopId, defTopId, userId, termId, now);
          break;

        default:
          break;
      }

      return ret;
      
    }
  }
}
