/*
 * Maps symbolic message names to fixed integer ids. The static constructor adds every entry before
 * the first lookup, and GetConstMsgId then returns the id stored for a name. Only the constructor
 * writes to the private map, so after construction lookups read a table that nothing changes.
 */
using System;
using System.Collections.Generic;
using com.torrimex.rte.Properties;

namespace com.torrimex.rte.util
{
    /// <summary>
    /// this class contains a map of string constant to an integer id of the string in our resource file
    /// a call to this class is generated in the Generated code wherever a constant is referenced, so we can later localize this constant
    /// </summary>
    static class ConstMap
    {
        /// <summary>
        /// The default string comparer is ordinal and case-sensitive, so "str_err_num" does not
        /// match "STR_ERR_NUM".
        /// </summary>
        static Dictionary<String, int> map = new Dictionary<String, int>();

        /// <summary>
        /// The indexer is used instead of TryGetValue, so an unlisted name throws
        /// KeyNotFoundException and a null name throws ArgumentNullException; callers never get a
        /// default id.
        /// </summary>
        public static int GetConstMsgId(String key)
        {
            return map[key];
        }

        /// <summary>
        /// Dictionary.Add throws ArgumentException on a repeated key. Because this runs in the
        /// static constructor, a duplicate name would make the type fail to initialize, and every
        /// later GetConstMsgId call would throw TypeInitializationException. Only keys are checked,
        /// so two names could share an id, but here each id appears once. Ids are listed in
        /// ascending order; the dictionary does not need this, but it keeps gaps visible.
        /// </summary>
        static ConstMap()
        {
            // The first block covers ids 913 to 920 in steps of one, and 944 follows after a gap.
            // Ids are therefore not contiguous, and no id can be derived from its neighbour's.
            map.Add("STR_ERR_NUM", 913); 
            map.Add("STR_ERR_DATE", 914); 
            map.Add("STR_ERR_TIME", 915); 
            map.Add("MONTHS_PTR", 916); 
            map.Add("DAYS_PTR", 917); 
            map.Add("STR_ERR_NEGETIVE", 918); 
            map.Add("STR_RNG_TXT", 919); 
            map.Add("EDT_ERR_STR_1", 920); 
            map.Add("STR_ERR_PIPE_CONNECTION", 944); 
            // The FMERROR_STR_ names here form one unbroken run from 996 to 1057, one id per name
            // in listing order, so every value in that range is taken. Two later FMERROR_STR_
            // names, at 6736 and 6749, sit outside this run.
            map.Add("FMERROR_STR_BAD_NAME", 996); 
            map.Add("FMERROR_STR_BAD_DAMAGED", 997); 
            map.Add("FMERROR_STR_BAD_BADCREATE", 998); 
            map.Add("FMERROR_STR_FILE_LOCKED", 999); 
            map.Add("FMERROR_STR_BAD_UNEXPECTED", 1000); 
            map.Add("FMERROR_STR_BAD_SERVER_NOTFOUND", 1001); 
            map.Add("FMERROR_STR_BAD_SERVER_INIT_FAILED", 1002); 
            map.Add("FMERROR_STR_UNLOCKED", 1003); 
            map.Add("FMERROR_STR_BAD_DB_INIT_FAILED", 1004); 
            map.Add("FMERROR_STR_BAD_LOCK_OPEN", 1005); 
            map.Add("FMERROR_STR_BAD_BADOPEN", 1006); 
            map.Add("FMERROR_STR_BAD_BADDEF", 1007); 
            map.Add("FMERROR_STR_DUP_KEY", 1008); 
            map.Add("FMERROR_STR_COMM_LOADED", 1009); 
            map.Add("FMERROR_STR_COMM_CONNECT", 1010); 
            map.Add("FMERROR_STR_READONLY", 1011); 
            map.Add("FMERROR_STR_BAD_BADCLOSE", 1012); 
            map.Add("FMERROR_STR_REC_LOCKED", 1013); 
            map.Add("FMERROR_STR_TRANS_OPEN", 1014); 
            map.Add("FMERROR_STR_COMMIT", 1015); 
            map.Add("FMERROR_STR_ABORT", 1016); 
            map.Add("FMERROR_STR_RSRC_LOCKED", 1017); 
            map.Add("FMERROR_STR_NODEF", 1018); 
            map.Add("FMERROR_STR_DEADLOCK", 1019); 
            map.Add("FMERROR_STR_DB_PROT", 1020); 
            map.Add("FMERROR_STR_OWNR_ALRDY_SET", 1021); 
            map.Add("FMERROR_STR_INVALID_OWNR", 1022); 
            map.Add("FMERROR_STR_CLR_OWNR_FAIL", 1023); 
            map.Add("FMERROR_STR_NO_DATABASE", 1024); 
            map.Add("FMERROR_STR_DBMS_ALTER_FAIL", 1025); 
            map.Add("FMERROR_STR_TRANS_LOCK", 1026); 
            map.Add("FMERROR_STR_EXTUSE_MULU_CNFLCT", 1027); 
            map.Add("FMERROR_STR_DB_GW_VERSION_CNFLCT", 1028); 
            map.Add("FMERROR_STR_DB_CANOT_REMOVE", 1029); 
            map.Add("FMERROR_STR_DB_CANOT_RENAME", 1030); 
            map.Add("FMERROR_STR_DB_BAD_SQL_CMD", 1031); 
            map.Add("FMERROR_STR_REC_LOCKED_NOBUF", 1032); 
            map.Add("FMERROR_STR_REOPEN", 1033); 
            map.Add("FMERROR_STR_REC_LOCKED_NOW", 1034); 
            map.Add("FMERROR_STR_DBMS_SORT_FAIL", 1035); 
            map.Add("FMERROR_STR_NO_OLD_DATABASE_DBMS", 1036); 
            map.Add("FMERROR_STR_BAD_LOGIN", 1037); 
            map.Add("FMERROR_STR_ERR_EXEC_SQL", 1038); 
            map.Add("FMERROR_STR_ERR_UPDATE_FAIL", 1039); 
            map.Add("FMERROR_STR_ERR_INSERT_FAIL", 1040); 
            map.Add("FMERROR_STR_ERR_DELETE_FAIL", 1041); 
            map.Add("FMERROR_STR_PRINTER", 1042); 
            map.Add("FMERROR_STR_FIL_NOT_EXIST", 1043); 
            map.Add("FMERROR_STR_COMM_GWY_COMPTABILITY", 1044); 
            map.Add("FMERROR_STR_CACHE_TOO_BIG", 1045); 
            map.Add("FMERROR_STR_NO_ROWS_AFFECTED", 1046); 
            map.Add("FMERROR_STR_TARGET_FILE_EXIST", 1047); 
            map.Add("FMERROR_STR_FILE_IS_VIEW", 1048); 
            map.Add("FMERROR_STR_DB_CANOT_COPY", 1049); 
            map.Add("FMERROR_STR_HLP_NOT_EXIST", 1050); 
            map.Add("FMERROR_STR_UNUSABLE_FILE", 1051); 
            map.Add("FMERROR_STR_DB_BAD_QUERY", 1052); 
            map.Add("FMERROR_STR_NO_HDLS", 1053); 
            map.Add("FMERROR_STR_MAX_CONNS_REACHED", 1054); 
            map.Add("FMERROR_STR_CONSTRAINT_FAIL", 1055); 
            map.Add("FMERROR_STR_TRIGGER_FAIL", 1056); 
            map.Add("FMERROR_STR_MODIFY_WITHIN_TRANS", 1057); 
            // From here the ids jump, for example 1064, 1072, 1078. Callers must pass the exact
            // key spelling, prefix included, because lookup is by exact string.
            map.Add("EXPTAB_TSK_MODE_RT", 1064); 
            map.Add("EXPTAB_ERR_CALL_MAIN_PRG_1", 1072); 
            map.Add("LOCATE_STR_ERR_EOF", 1078); 
            map.Add("RT_STR_REC_NOTFOUND", 1082); 
            map.Add("RT_STR_PRG_NOTFOUND", 1084); 
            map.Add("RT_STR_NO_RECS_IN_RNG", 1087); 
            map.Add("RT_STR_FLD_MUST_UPDATED", 1092); 
            map.Add("RT_STR_TSK_NO_SCREEN", 1093); 
            map.Add("RT_STR_CRSR_CANT_PARK", 1095); 
            map.Add("RT_STR_MODE_NOTALLOWED", 1100); 
            map.Add("RT_STR_NON_MODIFIABLE", 1111); 
            map.Add("RT_STR_UPDATE_IN_QUERY", 1114); 
            map.Add("RT_STR_LOAD_RES_FAIL", 1135); 
            map.Add("RT_STR_NO_CREATE_ON_TREE", 1153); 
            // The TSKR_ and TSK_ names share the contiguous run 1222 to 1227.
            map.Add("TSKR_ERR_NOTEXIST_COMP", 1222); 
            map.Add("TSK_ERR_BCSUBFORM_WRONG_EXP", 1223); 
            map.Add("TSK_ERR_NESTED_BCSUBFORM", 1224); 
            map.Add("TSK_ERR_CHANGE_CACHED_NESTED_BCSUBFORM", 1225); 
            map.Add("TSK_ERR_SUBFORM_DSQL", 1226); 
            map.Add("TSK_ERR_DSQL_SELECT_ONLY", 1227); 
            map.Add("CSTIO_STR_ERR2", 1241); 
            map.Add("CONFIRM_STR_DELETE", 1359); 
            map.Add("CONFIRM_STR_CANCEL", 1360); 
            map.Add("CONFIRM_STR_WINDOW_TITLE", 1372); 
            map.Add("WARNING_STR_WINDOW_TITLE", 1373); 
            map.Add("BRKTAB_STR_ERROR", 1661); 
            // The three USRINP_STR_BADPASSW names take the adjacent ids 2368 to 2370.
            map.Add("USRINP_STR_BADPASSW", 2368); 
            map.Add("USRINP_STR_BADPASSW_WEBSERVER", 2369); 
            map.Add("USRINP_STR_BADPASSW_PROXYSERVER", 2370); 
            map.Add("CRF_STR_CONF_UPD", 2455); 
            map.Add("MENU_STR_ERROR_ENABLE", 2748); 
            map.Add("GUI_OK_BUTTON", 2991); 
            map.Add("GUI_CANCEL_BUTTON", 2992); 
            map.Add("BRKTAB_STOP_MODE_TITLE", 4483); 
            map.Add("BRKTAB_STR_ERR_FORM", 4706); 
            map.Add("BROWSER_OPT_INFO_SERVER_STR", 5093); 
            map.Add("STR_ERR_PIC_J", 5242); 
            map.Add("STR_ERR_PIC_S", 5243); 
            map.Add("STR_ERR_PIC_T", 5244); 
            map.Add("TASKRULE_STR_APPLICATION", 5392); 
            map.Add("DITDEF_STR_ERR_WINDOW_TYPE", 5539); 
            map.Add("DITDEF_STR_ERR_SUBFORM_PROG_PARALLEL", 5547); 
            map.Add("DATEHEB_MONTH_STR", 5938); 
            map.Add("DATEHEB_DOW_STR", 5939); 
            map.Add("CHK_ERR_CALL_FROM_RICH_CLIENT", 5963); 
            map.Add("RC_STR_F7_UNEXPECTED_ERR", 6000); 
            // The run from 6027 to 6042 is contiguous: sixteen names for sixteen ids.
            map.Add("STR_ERR_MAX_VAR_SIZE", 6027); 
            map.Add("STR_RC_RECENT_ACTIVITY_TOOLTIP_HDR", 6028); 
            map.Add("STR_RC_RECENT_ACTIVITY_TIME_LBL", 6029); 
            map.Add("STR_RC_RECENT_ACTIVITY_DATA_UNIT", 6030); 
            map.Add("STR_RC_RECENT_ACTIVITY_TIME_UNIT", 6031); 
            map.Add("STR_PAGE_LOADING_IN_PROGRESS", 6032); 
            map.Add("STR_CANNOT_PARK", 6033); 
            map.Add("STR_RESTART_SESSION", 6034); 
            map.Add("STR_ERR_INACCESSIBLE_URL", 6035); 
            map.Add("STR_ERR_SESSION_CLOSED", 6036); 
            map.Add("STR_ERR_SESSION_CLOSED_INACTIVITY", 6037); 
            map.Add("STR_MINUTES", 6038); 
            map.Add("STR_HOURS", 6039); 
            map.Add("STR_ERR_AUTHORIZATION_FAILURE", 6040); 
            map.Add("STR_WARN_UNLOAD_TIMEOUT", 6041); 
            map.Add("STR_WARN_PARALLEL_NOT_SUPPORTED", 6042); 
            map.Add("DN_ERR_MDI_FRAME_ISNOT_OPENED", 6674); 
            map.Add("ERR_CANNOT_HANDLE_RC_REQUEST", 6675); 
            map.Add("STR_MDI_FRAME_MISMATCH", 6698); 
            map.Add("CHK_ERR_OFFLINE_NOT_SUPPORT_FRAME_INTERFACE", 6717); 
            // From 6727 onward gaps appear again. 6733, 6739, 6744 and 6753 have no name, so a
            // lookup never returns them.
            map.Add("STR_USER_ID", 6727); 
            map.Add("STR_PASSWORD", 6728);
            map.Add("STR_LOGON_PARAMETERS", 6729);
            map.Add("STR_LOGON_CAPTION", 6730);
            map.Add("STR_LOGON_INSTRUCTION", 6731);
            map.Add("STR_GENERIC_ERROR_MESSAGE", 6732);
            map.Add("STR_GENERIC_ERROR_CONNECTION_PROBLEM_TITLE", 6734);
            map.Add("STR_GENERIC_ERROR_CONNECTION_PROBLEM_MESSAGE", 6735);
            map.Add("FMERROR_STR_TRANS_OPEN_FAILED", 6736);
            map.Add("STR_ERR_CANNOT_CALL_OFFLINE_BYNAME_OR_BYEXP", 6737);
            map.Add("RT_STR_DELETE_MODE_WITHOUT_MAINSOURCE_NOTALLOWED", 6738);
            map.Add("RC_ERROR_INCOMPATIBLE_DATASOURCES", 6740);
            map.Add("RC_ERROR_INVALID_SOURCES", 6741);
            map.Add("RC_ERROR_OFFLINE_NEXT_EXECUTION_INVALID_SOURCES", 6742);
            map.Add("RC_ERR_ANDROID_LOAD_FROM_URL", 6743);
            map.Add("STR_CLIENT_DB_DEL_OPERATION_FAILED", 6745);
            map.Add("STR_DATAVIEW_TO_DATASOURCE_OPERATION_FAILED", 6746);
            map.Add("STR_CLIENT_DB_DISCONNECT_DATASOURCE_OPEN", 6747);
            map.Add("STR_CLIENT_DB_DISCONNECT_DATASOURCE_NOT_EXIST", 6748);
            map.Add("FMERROR_STR_INVALID_PASSWORD", 6749);
            map.Add("STR_MOBILE_TAB_CONTROL_CANNOT_BE_USED", 6750); 
            map.Add("STR_MOBILE_CONTROLS_CANNOT_BE_OUTSIDE_TAB", 6751); 
			map.Add("STR_MOBILE_TAB_CONTROL_LAYER_0", 6752);
            map.Add("STR_MOBILE_TAB_DISPLAY_LIST_ERROR", 6754);
            // The last three ids, 6762 to 6764, are the largest in the table; a new name needs a
            // larger id to keep the ascending order.
            map.Add("RC_ERROR_ARG_TYPE_STRING_NUMBER_MISMATCH", 6762);
            map.Add("RC_ERROR_ILLEGAL_ARG_ATTR_TYPE", 6763);
            map.Add("RC_ERROR_ILLEGAL_RETURN_VAL_ATTR_TYPE", 6764);


        }

    }
}
