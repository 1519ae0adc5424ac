/*
 * Saves a report sheet's layers and clusters from XML into the database, and deletes sheets, using
 * SQL text read from queryXml. Each method takes a DbCommand from the caller, clears its
 * parameters, binds values read from the sheet XML, sets the command text and executes it. Because
 * of this, calls run one after another on the same command and connection. Layers are saved by
 * trying an update first and inserting when no row changed. Clusters are walked in source-sheet
 * order, matched by clusterId in the edited sheet, and saved with a query chosen by cluster type.
 */
using System;
using System.Xml.Linq;
using System.Data.Common;
using Wellarix.Standard.Db;
using System.Collections.Generic;
using System.Linq;
using System.Web;
using Wellarix.BrilaTra.API.Xml.ReportXmlData;
using Wellarix.BrilaTra.Common;
using Wellarix.BrilaTra.Util;

namespace Wellarix.BrilaTra.Biz
{
    public partial class ReportBiz : ReportBase
    {
        /// <summary>
        /// Saves every layer of xSheet that has a non-empty layerNo as an upsert keyed on
        /// repSheetId and layerNo. topId is used only when a row has to be inserted. After each
        /// layer is saved, UpdateLayerDrawImages runs on the same command.
        /// </summary>
        protected void UpdateLayer( DbCommand command , int topId , XElement xSheet )
        {
            // The whole method does nothing unless the first layer element exists and has a
            // non-empty layerNo. Later layers are not checked by this test.
            if( xSheet.Element( "layers" ) != null && xSheet.Element( "layers" ).Element( "layer" ) != null && xSheet.Element("layers").Element( "layer" ).Element( "layerNo" ) != null  && !String.IsNullOrEmpty( xSheet.Element( "layers" ).Element( "layer" ).Element( "layerNo" ).Value ) )
            {
                int ResultCount = 0 ;
                // Layers whose layerNo is empty are skipped one by one here, so a sheet may mix
                // filled and blank layer entries.
                foreach( XElement xLayer in xSheet.Element( "layers" ).Elements( "layer" ).Where( child => (! String.IsNullOrEmpty( child.Element( "layerNo" ).Value ) ) ) )
                {
                    string InputValue = string.Empty ;
                    // A missing value or inputParameters element is sent as an empty string rather
                    // than as a database null.
                    if( xLayer.Element( "value" ) != null ) InputValue = xLayer.Element( "value" ).Value ;

                    string InputParameters = string.Empty ;

                    if( xLayer.Element( "inputParameters" ) != null ) InputParameters = xLayer.Element( "inputParameters" ).Value ;

                    // The parameters are cleared on every pass because the command is shared
                    // across layers and with the insert step below.
                    command.Parameters.Clear() ;
                    command.Parameters.Add( DbFactory.CreateParameter( "rep_sheet_id" , int.Parse( xSheet.Element( "repSheetId" ).Value ) ) ) ;
                    command.Parameters.Add( DbFactory.CreateParameter( "layer_id" , int.Parse( xLayer.Element( "layerNo" ).Value ) ) ) ;
                    // The image and binary parameters format the templates with sheetNo as the
                    // first argument and layerNo as the second. For example, sheet "2" and layer
                    // "5" give the same file name here as at insert time.
                    command.Parameters.Add( DbFactory.CreateParameter( "image_file" , GetTemporaryImageFile( string.Format( tempLayerImage , xSheet.Element( "sheetNo" ).Value , xLayer.Element( "layerNo" ).Value ) ) ) ) ;
                    command.Parameters.Add( DbFactory.CreateParameter( "binary_file" , GetTemporaryImageFile( string.Format( tempLayerBinary , xSheet.Element( "sheetNo" ).Value , xLayer.Element( "layerNo" ).Value ) ) ) ) ;
                    command.Parameters.Add( DbFactory.CreateParameter( "input_value" , InputValue ) ) ;
                    command.Parameters.Add( DbFactory.CreateParameter( "input_parameters" , InputParameters ) ) ;
                    AddCommandParamUpdate( command );
                    command.CommandText = queryXml.Element("baseQuery").Element("layer").Element("update").Value ;
                    ResultCount = command.ExecuteNonQuery();
                    // An affected count of zero means no row exists yet for this sheet and layer,
                    // so the insert path runs.
                    if( ResultCount == 0 )
                    {
                        // The insert needs rep_top_id and rep_sheet_no, which the update does not
                        // bind, so the parameter list is rebuilt from scratch.
                        command.Parameters.Clear() ;
                        command.Parameters.Add( DbFactory.CreateParameter( "rep_sheet_id" , int.Parse( xSheet.Element( "repSheetId" ).Value ) ) ) ;
                        command.Parameters.Add( DbFactory.CreateParameter( "layer_id" , int.Parse( xLayer.Element( "layerNo" ).Value ) ) ) ;
                        command.Parameters.Add( DbFactory.CreateParameter( "rep_top_id" , topId ) ) ;
                        command.Parameters.Add( DbFactory.CreateParameter( "rep_sheet_no" , int.Parse( xSheet.Element( "sheetNo" ).Value ) ) ) ;                    
                        command.Parameters.Add( DbFactory.CreateParameter( "image_file" , GetTemporaryImageFile( string.Format( tempLayerImage , xSheet.Element( "sheetNo" ).Value , xLayer.Element( "layerNo" ).Value ) )) ) ;
                        command.Parameters.Add(DbFactory.CreateParameter("binary_file", GetTemporaryImageFile(string.Format(tempLayerBinary, xSheet.Element("sheetNo").Value, xLayer.Element("layerNo").Value))));
                        command.Parameters.Add( DbFactory.CreateParameter( "input_value" , InputValue ) ) ;
                        command.Parameters.Add( DbFactory.CreateParameter( "input_parameters" , InputParameters ) ) ;
                      
                        // Both the registration and update parameter helpers are added, unlike the
                        // update path, which adds only the update helper.
                        AddCommandParamRegist( command );
                        AddCommandParamUpdate( command );

                        command.CommandText = queryXml.Element("baseQuery").Element("layer").Element("insert").Value;
                        command.ExecuteNonQuery();
                    }
                    // Runs for each processed layer, whether it was updated or inserted.
                    UpdateLayerDrawImages( command , xSheet , xLayer ) ;
                }
            }
        }

        /// <summary>
        /// Deletes by rep_sheet_id alone, using the command's existing connection. Parameters left
        /// over from earlier calls are cleared first.
        /// </summary>
        protected void DeleteSheet( DbCommand command , int sheetId )
        {
            command.Parameters.Clear() ;
            command.Parameters.Add( DbFactory.CreateParameter( "rep_sheet_id" , sheetId ) ) ;           
            command.CommandText = queryXml.Element("baseQuery").Element("sheet").Element("delete").Value;
            command.ExecuteNonQuery() ;
        }

        /// <summary>
        /// Writes the clusters of the edited sheet xSheet, visiting them in the order of the source
        /// sheet xSrcSheet. A cluster is passed to reportTable.AddCluster when the sheet has no
        /// sheetNoOrg, when sheetNo equals sheetNoOrg, or when remarksValue1 is "{ir_detail}". For
        /// example, sheetNo 3 with sheetNoOrg 1 and other remarks is saved but not added.
        /// </summary>
        protected void UpdateCluster( DbCommand command , XElement xSheet , XElement xSrcSheet )
        {
            List<string> list = new List<string>();
            // Returns quietly when the source sheet has no cluster. The clusters element itself
            // must exist, or this line throws.
            if( xSrcSheet.Element( "clusters" ).Element( "cluster" ) == null ) return ;
            // The sort is by clusterId text, not by number, so ids "10" and "2" are processed as
            // 10 first, then 2.
            foreach( XElement xSrcCluster in xSrcSheet.Element( "clusters" ).Elements( "cluster" ).OrderBy( cls => cls.Element("clusterId").Value ) )
            {
                // First() throws if the edited sheet lacks a cluster with the same clusterId.
                // Every source cluster therefore needs a counterpart in xSheet.
                var ddd = xSheet.Element("clusters").Elements("cluster").Where(cluster => cluster.Element("clusterId").Value == xSrcCluster.Element("clusterId").Value).First();
                // Clusters for which AutoNumbering.ClusterIs returns true are neither saved nor
                // added to the report table.
                if (AutoNumbering.ClusterIs(new ClusterXmlData(ddd))) continue;

                command.Parameters.Clear();
                command.Parameters.Add( DbFactory.CreateParameter( "rep_sheet_id" , int.Parse( xSheet.Element("repSheetId").Value ) ) ) ;
                command.Parameters.Add( DbFactory.CreateParameter( "cluster_id" , int.Parse( ddd.Element("clusterId").Value ) ) ) ;
                command.Parameters.Add( DbFactory.CreateParameter( "input_value" , ddd.Element("value").Value ) ) ;
                command.Parameters.Add( DbFactory.CreateParameter( "display_value" , ddd.Element("displayValue").Value ) ) ;
                command.Parameters.Add( DbFactory.CreateParameter( "input_parameter" , ddd.Element("inputParameters").Value ) ) ;
  
                // These two strings are filled through ref by AddCommandParamCluster. They are
                // later passed as the format arguments of the chosen query template.
                string paramDeclareLayerXml = string.Empty; 
                string paramDeclareLayerCommand = string.Empty;

                AddCommandParamCluster(command, int.Parse(xSheet.Element("sheetNo").Value), ddd, xSrcSheet, true, ref paramDeclareLayerXml, ref paramDeclareLayerCommand);

                // Missing remark elements are added to the cluster XML itself. This lets the ten
                // cluster_remarks parameters and later readers such as reportTable.AddCluster read
                // every remark without null checks.
                if (ddd.Element("remarksValue1") == null) ddd.Add(new XElement("remarksValue1", string.Empty));
                if (ddd.Element("remarksValue2") == null) ddd.Add(new XElement("remarksValue2", string.Empty));
                if (ddd.Element("remarksValue3") == null) ddd.Add(new XElement("remarksValue3", string.Empty));
                if (ddd.Element("remarksValue4") == null) ddd.Add(new XElement("remarksValue4", string.Empty));
                if (ddd.Element("remarksValue5") == null) ddd.Add(new XElement("remarksValue5", string.Empty));
                if (ddd.Element("remarksValue6") == null) ddd.Add(new XElement("remarksValue6", string.Empty));
                if (ddd.Element("remarksValue7") == null) ddd.Add(new XElement("remarksValue7", string.Empty));
                if (ddd.Element("remarksValue8") == null) ddd.Add(new XElement("remarksValue8", string.Empty));
                if (ddd.Element("remarksValue9") == null) ddd.Add(new XElement("remarksValue9", string.Empty));
                if (ddd.Element("remarksValue10") == null) ddd.Add(new XElement("remarksValue10", string.Empty));

                command.Parameters.Add(DbFactory.CreateParameter("cluster_remarks1", ddd.Element("remarksValue1").Value));
                command.Parameters.Add(DbFactory.CreateParameter("cluster_remarks2", ddd.Element("remarksValue2").Value));
                command.Parameters.Add(DbFactory.CreateParameter("cluster_remarks3", ddd.Element("remarksValue3").Value));
                command.Parameters.Add(DbFactory.CreateParameter("cluster_remarks4", ddd.Element("remarksValue4").Value));
                command.Parameters.Add(DbFactory.CreateParameter("cluster_remarks5", ddd.Element("remarksValue5").Value));
                command.Parameters.Add(DbFactory.CreateParameter("cluster_remarks6", ddd.Element("remarksValue6").Value));
                command.Parameters.Add(DbFactory.CreateParameter("cluster_remarks7", ddd.Element("remarksValue7").Value));
                command.Parameters.Add(DbFactory.CreateParameter("cluster_remarks8", ddd.Element("remarksValue8").Value));
                command.Parameters.Add(DbFactory.CreateParameter("cluster_remarks9", ddd.Element("remarksValue9").Value));
                command.Parameters.Add(DbFactory.CreateParameter("cluster_remarks10", ddd.Element("remarksValue10").Value));

                // 承認時は承認者も更新する
                if (ddd.Element("type").Value == "Create" || ddd.Element("type").Value == "Inspect" || ddd.Element("type").Value == "Approve")
                {

                    command.Parameters.Add(DbFactory.CreateParameter("approver", ddd.Element("approver").Value));
                    command.Parameters.Add(DbFactory.CreateParameter("approver_name", ddd.Element("approverName").Value));
                    // An empty approvalDate is stored as a database null. A non-empty one is
                    // parsed with DateTime.Parse, which throws on text it cannot read.
                    if (String.IsNullOrEmpty(ddd.Element("approvalDate").Value))
                    {
                        command.Parameters.Add(DbFactory.CreateParameter("approver_date", DBNull.Value));
                    }
                    else
                    {
                        command.Parameters.Add(DbFactory.CreateParameter("approver_date", DateTime.Parse(ddd.Element("approvalDate").Value)));
                    }
                    command.Parameters.Add(DbFactory.CreateParameter("approver_comment", ddd.Element("approverComment").Value));
                    command.Parameters.Add(DbFactory.CreateParameter("approval_sign", ddd.Element("approvalSignImage").Value));
                    
                    // Only Approve also binds the applicant fields and uses the applicant
                    // template. Create and Inspect bind only the approver fields and use the
                    // approver template.
                    if (ddd.Element("type").Value == "Approve")
                    {
                        command.Parameters.Add(DbFactory.CreateParameter("applicant", ddd.Element("applicant").Value));
                        command.Parameters.Add(DbFactory.CreateParameter("applicant_name", ddd.Element("applicantName").Value));
                        if(String.IsNullOrEmpty(ddd.Element("applicationDate").Value)) {
                            command.Parameters.Add(DbFactory.CreateParameter("applicant_date", DBNull.Value));
                        }
                        else {
                            command.Parameters.Add(DbFactory.CreateParameter("applicant_date", DateTime.Parse(ddd.Element("applicationDate").Value)));
                        }
                        command.Parameters.Add(DbFactory.CreateParameter("applicant_comment", ddd.Element("applicantComment").Value));
                        command.CommandText = String.Format(queryXml.Element("baseQuery").Element("cluster").Element("update").Element("applicant").Value, paramDeclareLayerXml, paramDeclareLayerCommand);
                    }
                    else
                    {
                        command.CommandText = String.Format(queryXml.Element("baseQuery").Element("cluster").Element("update").Element("approver").Value, paramDeclareLayerXml, paramDeclareLayerCommand);
                    }
                }
                else
                {
                    // Every other type, including FreeDraw, uses the "other" update template
                    // without approver parameters.
                    command.CommandText = String.Format(queryXml.Element("baseQuery").Element("cluster").Element("update").Element("other").Value, paramDeclareLayerXml, paramDeclareLayerCommand);
                }

                // The update parameters are appended after the type-specific ones. The order of
                // the parameter list does not affect the command text set above.
                AddCommandParamUpdate(command);

                command.ExecuteNonQuery();
                // Only FreeDraw clusters get their drawn images written, and only after the
                // cluster row has been updated.
                if (ddd.Element("type").Value == "FreeDraw")
                {
                    UpdateClusterDrawImages(command, xSheet, ddd);
                }
                //差替え時作成時以外は現場記録一覧を再作成
                if (xSheet.Element("sheetNoOrg") == null || xSheet.Element("sheetNo").Value == xSheet.Element("sheetNoOrg").Value || ddd.Element("remarksValue1").Value == "{ir_detail}")
                  reportTable.AddCluster(ddd, ref list);

            }

            // A non-empty list after the loop means AddCluster recorded entries. The log and both
            // reports are then saved to the investigation folder, named by repTopId; for example,
            // 42 gives 42.log, 42.xml and 42_SRC.xml.
            if( list.Count > 0 )
            {

                ConMasUtility.WriteOtherFolder("investigation", xInputReport.Element("top").Element("repTopId").Value + ".log", string.Join(Environment.NewLine, list));
                ConMasUtility.WriteOtherFolder("investigation", xInputReport.Element("top").Element("repTopId").Value + ".xml", xInputReport.ToString());
                ConMasUtility.WriteOtherFolder("investigation", xInputReport.Element("top").Element("repTopId").Value + "_SRC.xml", xSrcReport.ToString());
                    
            }
        }
    }
}
