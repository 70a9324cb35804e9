/*
 * Holds the app's version labels as public static fields, along with a debug flag and further
 * dotted build labels. The fields are not readonly, so any code can reassign them while the app
 * runs.
 */
namespace telsadex.configuration
{
    public static class Configuration_cl
    {
        public static string version_android_co = "3.0.0 (android 332100300.18)";
        public static string version_ios_co = "3.0.0 (ios 80.164.300.101)";
        /// <summary>
        /// Version_appli_cl splits this value on '.' and parses segment 1 as the local major number
        /// and segment 2 as the local minor number, so "and.3.0.0" gives 3 and 0. A non-numeric
        /// value in those segments makes int.Parse throw during the update check.
        /// </summary>
        public static string version_android_technique_co = "and.3.0.0";
        public static string version_ios_technique_co = "ios.3.0.0";

        public static bool debug_co = false;

        public static string debug_and_co = "version debug 24.04.17.15.12 (android)";

        public static string vs_vs_n_co = "VS.22.17.9.6.N.4.8.09037";
        public static string vs_x_xd_co = "X.17.9.0.140.XD.17.9.3.0";
        public static string vs_xt_co = "XT.17.9.0";
        public static string vs_xa_xi_co = "XA.13.2.2.0.XI.16.4.0.23";
        public static string ng_nsl_nj_co = "NS.L.2.0.3.NJ.13.0.3";
        public static string ng_xaxc_co = "X.AX.C.1.12.0.4";
        public static string ng_xaxapp_xaxls_co = "X.AX.App.1.6.1.7.X.AX.L.S.V4.1.0.0.23";
        public static string ng_xaxm_co = "X.AX.M.1.0.10";
        public static string ng_xe_xf_co = "X.E.1.8.1.X.F.5.0.0.2662";
        public static string mac_os_co = "OS.14.4.1";
        public static string mac_xc_co = "XC.14.3";
    }
}
