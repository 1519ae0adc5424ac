/*
 * Reads and writes per-cluster notification settings (webhook template ids, direct mail lists and
 * filters) kept inside the XML document stored in def_top.xml_data. SetWebhookFilter copies the
 * ids and filter from that XML into a def_cluster and, by cluster type, loads a choice list or the
 * time setting from def_cluster.input_parameter. setClustersWebhookInfo turns the id fields that
 * SetWebhookFilter fills into display names and can build the template selection lists.
 * SaveClusterDirect and SaveClusterWebhook edit the matching cluster element in place and write
 * the whole XML back through UpdateXmlData inside a transaction opened on the shared cm.
 */
using Wellarix.BrilaTra.Common;
using Wellarix.Standard.Db;
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using System.Linq;
using System.Xml.Linq;

namespace ConMasManager.Models
{
  /// <summary>
  /// DefReportRepository
  /// </summary>
  public partial class DefReportRepository
  {
    #region Webhook設定情報取得

    /// <summary>
    /// Webhook設定情報取得
    /// </summary>
    /// <param name="clusters">クラスタ情報</param>
    /// <param name="comboCreateFlg">コンボボックス作成フラグ</param>
    public void setClustersWebhookInfo(List<def_cluster> clusters, bool comboCreateFlg = false)
    {
      // Webhookビジネスクラス
      var webhook = new Wellarix.BrilaTra.Common.Webhook(cm);

      // コンボボックスリスト作成
      var applyItems = new List<SelectListExItem>(); // 申請
      var approveItems = new List<SelectListExItem>(); // 決裁
      var remandItems = new List<SelectListExItem>(); // 差戻
      var changeItems = new List<SelectListExItem>(); // 決裁変更

      // コンボボックス作成フラグがtrueの時コンボボックスリスト取得
      if (comboCreateFlg)
      {
        // The four template lists are fetched once per call, before the loop, so every cluster in
        // the list shares the same items; when comboCreateFlg is false they stay empty and are
        // never used.
        applyItems = webhook.GetWebhookTemplateSelectItems(Wellarix.BrilaTra.Common.TemplateKey.Apply);
        approveItems = webhook.GetWebhookTemplateSelectItems(Wellarix.BrilaTra.Common.TemplateKey.Approve);
        remandItems = webhook.GetWebhookTemplateSelectItems(Wellarix.BrilaTra.Common.TemplateKey.Remand);
        changeItems = webhook.GetWebhookTemplateSelectItems(Wellarix.BrilaTra.Common.TemplateKey.Change);
      }

      // クラスタ情報リスト
      foreach (var cluster in clusters)
      {
        // 申請Webhook名称取得
        if (cluster.apply_webhook != null && cluster.apply_webhook.Length > 0)
        {
          // The stored value is a template id held as text, so "12" becomes 12. A non-numeric
          // value makes int.Parse throw, and clusters after it in the list are then not processed.
          cluster.apply_webhook_name = webhook.GetTemplateName(int.Parse(cluster.apply_webhook));
        }

        // 決裁Webhook名称取得
        if (cluster.approve_webhook != null && cluster.approve_webhook.Length > 0)
        {
          cluster.approve_webhook_name = webhook.GetTemplateName(int.Parse(cluster.approve_webhook));
        }

        // 差戻Webhook名称取得
        if (cluster.remand_webhook != null && cluster.remand_webhook.Length > 0)
        {
          cluster.remand_webhook_name = webhook.GetTemplateName(int.Parse(cluster.remand_webhook));
        }

        // 変更Webhook名称取得
        if (cluster.change_webhook != null && cluster.change_webhook.Length > 0)
        {
          cluster.change_webhook_name = webhook.GetTemplateName(int.Parse(cluster.change_webhook));
        }

        // Display names above are always resolved; the selection lists are attached only when the
        // caller asked for them.
        if (comboCreateFlg)
        {
          // cluster_type must not be null here. "Approve" clusters get the apply, approve and
          // remand lists; every other type gets only the change list.
          if (cluster.cluster_type.Equals("Approve"))
          {
            // The stored id is passed as the selected value, so the saved template shows as
            // already chosen; "VALUE" and "TEXT" name the item fields used for value and label.
            cluster.WebhookApplyTempleteList = new SelectListEx(applyItems, "VALUE", "TEXT", cluster.apply_webhook); // 申請折り畳み
            cluster.WebhookApproveTempleteList = new SelectListEx(approveItems, "VALUE", "TEXT", cluster.approve_webhook); // 決裁折り畳み
            cluster.WebhookRemandTempleteList = new SelectListEx(remandItems, "VALUE", "TEXT", cluster.remand_webhook); // 差戻折り畳み
          }
          else
          {
            cluster.WebhookChangeTempleteList = new SelectListEx(changeItems, "VALUE", "TEXT", cluster.change_webhook); // 変更折り畳み
          }
        }
      }
    }
    /// <summary>
    /// Single-cluster form of the method above with the same steps and no loop. Calling it once per
    /// cluster with the flag set repeats the four template lookups each time.
    /// </summary>
    public void setClustersWebhookInfo(def_cluster cluster, bool comboCreateFlg = false)
    {
      // Webhookビジネスクラス
      var webhook = new Wellarix.BrilaTra.Common.Webhook(cm);

      // コンボボックスリスト作成
      var applyItems = new List<SelectListExItem>(); // 申請
      var approveItems = new List<SelectListExItem>(); // 決裁
      var remandItems = new List<SelectListExItem>(); // 差戻
      var changeItems = new List<SelectListExItem>(); // 決裁変更

      // コンボボックス作成フラグがtrueの時コンボボックスリスト取得
      if (comboCreateFlg)
      {
        applyItems = webhook.GetWebhookTemplateSelectItems(Wellarix.BrilaTra.Common.TemplateKey.Apply);
        approveItems = webhook.GetWebhookTemplateSelectItems(Wellarix.BrilaTra.Common.TemplateKey.Approve);
        remandItems = webhook.GetWebhookTemplateSelectItems(Wellarix.BrilaTra.Common.TemplateKey.Remand);
        changeItems = webhook.GetWebhookTemplateSelectItems(Wellarix.BrilaTra.Common.TemplateKey.Change);
      }

        // 申請Webhook名称取得
        if (cluster.apply_webhook != null && cluster.apply_webhook.Length > 0)
        {
          cluster.apply_webhook_name = webhook.GetTemplateName(int.Parse(cluster.apply_webhook));
        }

        // 決裁Webhook名称取得
        if (cluster.approve_webhook != null && cluster.approve_webhook.Length > 0)
        {
          cluster.approve_webhook_name = webhook.GetTemplateName(int.Parse(cluster.approve_webhook));
        }

        // 差戻Webhook名称取得
        if (cluster.remand_webhook != null && cluster.remand_webhook.Length > 0)
        {
          cluster.remand_webhook_name = webhook.GetTemplateName(int.Parse(cluster.remand_webhook));
        }

        // 変更Webhook名称取得
        if (cluster.change_webhook != null && cluster.change_webhook.Length > 0)
        {
          cluster.change_webhook_name = webhook.GetTemplateName(int.Parse(cluster.change_webhook));
        }

        if (comboCreateFlg)
        {
          // Same split as the list version: "Approve" gets three lists and any other type gets the
          // change list only.
          if (cluster.cluster_type.Equals("Approve"))
          {
            cluster.WebhookApplyTempleteList = new SelectListEx(applyItems, "VALUE", "TEXT", cluster.apply_webhook); // 申請折り畳み
            cluster.WebhookApproveTempleteList = new SelectListEx(approveItems, "VALUE", "TEXT", cluster.approve_webhook); // 決裁折り畳み
            cluster.WebhookRemandTempleteList = new SelectListEx(remandItems, "VALUE", "TEXT", cluster.remand_webhook); // 差戻折り畳み
          }
          else
          {
            cluster.WebhookChangeTempleteList = new SelectListEx(changeItems, "VALUE", "TEXT", cluster.change_webhook); // 変更折り畳み
          }
        }
      
    }

    #endregion

    #region Webhookフィルタ情報取得

    /// <summary>
    /// Webhookフィルタ情報取得
    /// </summary>
    /// <param name="cluster">クラスタ情報</param>
    public void SetWebhookFilter(def_cluster cluster)
    {
      // One command object serves both queries in this method; its parameters are cleared before
      // each use.
      using (var cmd = DbFactory.CreateCommand())
      {
        cmd.Connection = cm.GetConnection();
        cmd.CommandText = "SELECT xml_data FROM def_top WHERE def_top_id = :def_top_id";
        cmd.Parameters.Clear();
        cmd.Parameters.Add(DbFactory.CreateParameter("def_top_id", cluster.def_top_id));
        // If def_top has no row for the id, the webhook fields and filter are left exactly as the
        // caller passed them.
        using (var dt = CommandUtility.GetDataSet(cmd).Tables[0])
        {
          if (dt.Rows.Count > 0)
          {
            // Expected shape: top/sheets/sheet (matched by sheetNo)/clusters/cluster (matched by
            // clusterId)/management/webhook/apply and its siblings. First() throws
            // InvalidOperationException when no sheet or cluster matches.
            var arrData = XElement.Parse(dt.Rows[0][0].ToString());
            var root = arrData.Element("top");
            var sheet = root.Element("sheets").Elements("sheet").Where(child => child.Element("sheetNo").Value == cluster.def_sheet_no.ToString()).First();
            var parentCluster = sheet.Element("clusters").Elements("cluster").Where(child => child.Element("clusterId").Value == cluster.cluster_id.ToString()).First();

            var webhook = new Wellarix.BrilaTra.Common.Webhook(cm);
            // All four ids are reset first, so an event that has no element or has empty text in
            // the XML ends up as an empty string rather than keeping an earlier value.
            cluster.apply_webhook = string.Empty;
            cluster.approve_webhook = string.Empty;
            cluster.remand_webhook = string.Empty;
            cluster.change_webhook = string.Empty;
            if (parentCluster.Element("management") != null && parentCluster.Element("management").Element("webhook") != null)
            {
              // Each event is copied only when its element exists and has text; the apply,
              // approve, remand and change checks are independent of each other.
              if (parentCluster.Element("management").Element("webhook").Element("apply") != null && !string.IsNullOrEmpty(parentCluster.Element("management").Element("webhook").Element("apply").Value))
              {
                cluster.apply_webhook = parentCluster.Element("management").Element("webhook").Element("apply").Value;
              }
              if (parentCluster.Element("management").Element("webhook").Element("approve") != null && !string.IsNullOrEmpty(parentCluster.Element("management").Element("webhook").Element("approve").Value))
              {
                cluster.approve_webhook = parentCluster.Element("management").Element("webhook").Element("approve").Value;
              }
              if (parentCluster.Element("management").Element("webhook").Element("remand") != null && !string.IsNullOrEmpty(parentCluster.Element("management").Element("webhook").Element("remand").Value))
              {
                cluster.remand_webhook = parentCluster.Element("management").Element("webhook").Element("remand").Value;
              }
              if (parentCluster.Element("management").Element("webhook").Element("change") != null && !string.IsNullOrEmpty(parentCluster.Element("management").Element("webhook").Element("change").Value))
              {
                cluster.change_webhook = parentCluster.Element("management").Element("webhook").Element("change").Value;
              }
            }
            // The filter is read from the same cluster element that supplied the ids.
            cluster.WebhookFilter.SetClusterWebhookFilter(parentCluster);
          }
        }

        // This second lookup runs whether or not the def_top query found a row, and it uses the
        // same command object.
        if (cluster.cluster_type == "MultiSelect" || cluster.cluster_type == "Select" || cluster.cluster_type == "MultipleChoiceNumber")
        {
          // This table is keyed by def_sheet_id and cluster_id, while the XML lookup above matches
          // on def_sheet_no.
          cmd.CommandText = "SELECT input_parameter FROM def_cluster WHERE def_sheet_id = :def_sheet_id AND cluster_id = :cluster_id";
          cmd.Parameters.Clear();
          cmd.Parameters.Add(DbFactory.CreateParameter("def_sheet_id", cluster.def_sheet_id));
          cmd.Parameters.Add(DbFactory.CreateParameter("cluster_id", cluster.cluster_id));
          using (var dt = CommandUtility.GetDataSet(cmd).Tables[0])
          {
            if (dt.Rows.Count > 0)
            {
              var cp = new ClusterParameter();
              var param1 = string.Empty;
              var param2 = string.Empty;
              // Raw input_parameter text, which getSelectParameter turns into list items.
              var select = dt.Rows[0][0].ToString();
              switch (cluster.cluster_type)
              {
                // Both branches build their items from the same text and preselect
                // WebhookFilter.SelectValue. They differ in the list type and in the final boolean
                // given to getSelectParameter; param1 and param2 are filled by ref and not read
                // afterwards.
                case "MultiSelect":
                  // マルチセレクト用の場合
                  cluster.MultiSelectClusterList = new MultiSelectListEx(cp.getSelectParameter(select, string.Empty, ref param1, ref param2, false), "Value", "Text", cluster.WebhookFilter.SelectValue);
                  break;
                case "Select":
                case "MultipleChoiceNumber":
                  // ドロップダウンリスト用の場合
                  cluster.SelectClusterList = new SelectListEx(cp.getSelectParameter(select, string.Empty, ref param1, ref param2, true), "Value", "Text", cluster.WebhookFilter.SelectValue);
                  break;
              }
            }
          }
        }
        else if (cluster.cluster_type == "CalendarDate" || cluster.cluster_type == "Date")
        {
          // Date-type clusters need no choice list; only the UseTime flag is taken from their
          // input parameter.
          var inputParameter = Wellarix.BrilaTra.Util.ConMasUtility.GetClusterInputParameter(cmd, cluster.def_sheet_id, cluster.cluster_id, true);
          cluster.UseTime = ClusterParameter.UseTime(inputParameter);
        }
      }
    }

    #endregion

    #region Webhookフィルタ情報追加+メール削除(直接入力)

    /// <summary>
    /// Webhookフィルタ情報追加+メール削除(直接入力)
    /// </summary>
    /// <param name="cluster">クラスタ情報</param>
    /// <param name="userId">ユーザID</param>
    public void SaveClusterDirect(def_cluster cluster, string userId)
    {
      // The transaction is opened on cm before the read. Any exception aborts it and is rethrown.
      var tgt = new TransactionManager();
      tgt.BeginTransaction(cm);
      try
      {
        // One timestamp is taken up front and passed to UpdateXmlData.
        var time = DateTime.Now;
        XElement arrData = null;
        using (var cmd = DbFactory.CreateCommand())
        {
          cmd.Connection = cm.GetConnection();
          cmd.CommandText = "SELECT xml_data FROM def_top WHERE def_top_id = :def_top_id";
          cmd.Parameters.Clear();
          cmd.Parameters.Add(DbFactory.CreateParameter("def_top_id", cluster.def_top_id));
          using (var dt = CommandUtility.GetDataSet(cmd).Tables[0])
          {
            if (dt.Rows.Count > 0)
            {
              arrData = XElement.Parse(dt.Rows[0][0].ToString());
            }
          }
        }
        // When no def_top row exists, nothing is written but the transaction is still committed.
        if (arrData != null)
        {
          var root = arrData.Element("top");
          var sheet = root.Element("sheets").Elements("sheet").Where(child => child.Element("sheetNo").Value == cluster.def_sheet_no.ToString()).First();

          // This only checks that some cluster element exists. First() still throws if none has a
          // matching clusterId, and the catch then aborts.
          if (sheet.Element("clusters") != null && sheet.Element("clusters").Element("cluster") != null)
          {
            var parentCluster = sheet.Element("clusters").Elements("cluster").Where(child => child.Element("clusterId").Value == cluster.cluster_id.ToString()).First();
            // Each direct array is joined with commas, so ["a","b"] becomes "a,b"; a null or empty
            // array becomes an empty string.
            cluster.DirectFilter.apply_mail = cluster.apply_direct == null || cluster.apply_direct.Length == 0 ? string.Empty : string.Join(",", cluster.apply_direct);
            cluster.DirectFilter.approve_mail = cluster.approve_direct == null || cluster.approve_direct.Length == 0 ? string.Empty : string.Join(",", cluster.approve_direct);
            cluster.DirectFilter.remand_mail = cluster.remand_direct == null || cluster.remand_direct.Length == 0 ? string.Empty : string.Join(",", cluster.remand_direct);
            cluster.DirectFilter.change_mail = cluster.change_direct == null || cluster.change_direct.Length == 0 ? string.Empty : string.Join(",", cluster.change_direct);
            // UpdateClusterFilter edits parentCluster, which is part of arrData's tree, so the
            // later ToString() carries the change.
            cluster.DirectFilter.UpdateClusterFilter(parentCluster, cluster.DirectFilter);
          }

          //XMLデータベース更新
          UpdateXmlData(cluster.def_top_id, arrData.ToString(), userId, time);
        }
        // Commit happens only after the write returns without error.
        tgt.CommitTransaction(cm);
      }
      catch (System.Exception)
      {
        // The abort runs before the rethrow, so the caller gets the original exception with the
        // transaction already rolled back.
        tgt.AbortTransaction(cm);
        throw;
      }
    }

    #endregion

    #region Webhookフィルタ情報追加(Webhookワークフロー会議)

    /// <summary>
    /// Webhookフィルタ情報追加(Webhookワークフロー会議)
    /// </summary>
    /// <param name="cluster">クラスタ情報</param>
    /// <param name="userId">ユーザID</param>
    public void SaveClusterWebhook(def_cluster cluster, string userId)
    {
      // Same flow as SaveClusterDirect, but the values come from the webhook id strings instead of
      // the direct mail arrays.
      var tgt = new TransactionManager();
      tgt.BeginTransaction(cm);
      try
      {
        var time = DateTime.Now;
        XElement arrData = null;
        using (var cmd = DbFactory.CreateCommand())
        {
          cmd.Connection = cm.GetConnection();
          cmd.CommandText = "SELECT xml_data FROM def_top WHERE def_top_id = :def_top_id";
          cmd.Parameters.Clear();
          cmd.Parameters.Add(DbFactory.CreateParameter("def_top_id", cluster.def_top_id));
          using (var dt = CommandUtility.GetDataSet(cmd).Tables[0])
          {
            if (dt.Rows.Count > 0)
            {
              arrData = XElement.Parse(dt.Rows[0][0].ToString());
            }
          }
        }
        if (arrData != null)
        {
          var root = arrData.Element("top");
          var sheet = root.Element("sheets").Elements("sheet").Where(child => child.Element("sheetNo").Value == cluster.def_sheet_no.ToString()).First();

          if (sheet.Element("clusters") != null && sheet.Element("clusters").Element("cluster") != null)
          {
            var parentCluster = sheet.Element("clusters").Elements("cluster").Where(child => child.Element("clusterId").Value == cluster.cluster_id.ToString()).First();
            // Webhook ids are copied unchanged into the *_mail fields of WebhookFilter; null and
            // empty both become an empty string.
            cluster.WebhookFilter.apply_mail = cluster.apply_webhook == null || cluster.apply_webhook.Length == 0 ? string.Empty : cluster.apply_webhook;
            cluster.WebhookFilter.approve_mail = cluster.approve_webhook == null || cluster.approve_webhook.Length == 0 ? string.Empty : cluster.approve_webhook;
            cluster.WebhookFilter.remand_mail = cluster.remand_webhook == null || cluster.remand_webhook.Length == 0 ? string.Empty : cluster.remand_webhook;
            cluster.WebhookFilter.change_mail = cluster.change_webhook == null || cluster.change_webhook.Length == 0 ? string.Empty : cluster.change_webhook;
            // The cluster element is edited in place, and the serialized arrData below carries the
            // result.
            cluster.WebhookFilter.UpdateClusterFilter(parentCluster, cluster.WebhookFilter);
          }

          //XMLデータベース更新
          UpdateXmlData(cluster.def_top_id, arrData.ToString(), userId, time);
        }
        // Reached only when the read, the optional edit and UpdateXmlData all finish without an
        // exception.
        tgt.CommitTransaction(cm);
      }
      catch (System.Exception)
      {
        tgt.AbortTransaction(cm);
        throw;
      }
    }

    #endregion

  }

}
