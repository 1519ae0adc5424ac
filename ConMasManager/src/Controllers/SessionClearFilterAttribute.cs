using System;
using System.Collections.Generic;
using System.Web;
using System.Web.Mvc;

namespace ConMasManager.Controllers
{
    /// <summary>
    /// Session 데이터를 서버 페이지 이동시 리셋 할수 있도록 설계
    /// 새로운 보고서를 입력 할 경우 초기화 해야 함
    /// </summary>
    public class SessionClearFilterAttribute : ActionFilterAttribute
    {

        /// <summary>
        /// Runs before every action it decorates, so the selections from the previous page never
        /// reach the new action.
        /// </summary>
        public override void OnActionExecuting(ActionExecutingContext filterContext)
        {
            HttpContext context = System.Web.HttpContext.Current;


            // The session can be null when session state is off for the request; the filter then
            // clears nothing and the action still runs.
            if (context.Session != null)
            { 

                //************************************* 
                // Index 에서 선택된 보고서 리셋                
                if (context.Session["SESSION_SELECT_REP_ID"] != null)
                {
                    // Clears both the report and its definition selection, so a new report starts
                    // with no carried-over choice.
                    context.Session.Remove("SESSION_SELECT_REP_ID");
                }

                // Index 에서 선택된 보고서 리셋                
                if (context.Session["SESSION_SELECT_REP_DEF_ID"] != null)
                {
                    context.Session.Remove("SESSION_SELECT_REP_DEF_ID");
                }


                // 설정된 데이터 초기화
                if (context.Session["DataOutputRepIndexModel"] != null)
                {
                    context.Session.Remove("DataOutputRepIndexModel");
                }



                //************************************* 
                // 보고서 DETAIL 화면 초기화
                if (context.Session["DETAILES_REPORT_TOP_LIST"] != null) context.Session.Remove("DETAILES_REPORT_TOP_LIST");
                // The detail screen rebuilds these lists when they are absent, and they are
                // dropped on each page move.
                if (context.Session["DETAILES_DEFINISION_TOP_LIST"] != null) context.Session.Remove("DETAILES_DEFINISION_TOP_LIST");


            }

            base.OnActionExecuting(filterContext);
        }
    }

}
