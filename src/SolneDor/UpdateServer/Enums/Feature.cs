/*
 * Enumerates the products the update server can be queried about, each with a fixed number from 0
 * to 21. Every member carries one FeatureName string and one or more PatchFileName entries, each
 * pairing a file-name fragment with an Oem variant. Most fragments are tagged Oem.UNSPECIFIC; only
 * the native-client manual fragments are tied to CAYUGA or ZALDALIA. Several fragments repeat
 * across members, so a fragment alone need not identify one feature.
 */
using System.Linq;

/// <summary>
/// A Feature represents a software product that can be requested from the update server, i.e. if new
/// versions are available for download.
/// </summary>

namespace SolneDor.UpdateServer.Enums
{
    // Defines which feature to query for an update
    public enum Feature
    {
        /// <summary>
        /// Because its value is 0, this is what a Feature field holds before anything is assigned.
        /// </summary>
        [FeatureName("AlwaysInstall"), PatchFileName("ServiceManager", Oem.UNSPECIFIC)]
        ALWAYS_INSTALL = 0,

        /// <summary>
        /// The two manual fragments differ only by Oem, _Manual_ for CAYUGA and _ManualZaldaLia_
        /// for ZALDALIA, while client, localization and decoder fragments apply to every variant.
        /// </summary>
        [FeatureName("NativeClient.x86"), PatchFileName("_Client_x86_", Oem.UNSPECIFIC), PatchFileName("_Localization_x86_", Oem.UNSPECIFIC), PatchFileName("_Decoder_", Oem.UNSPECIFIC), PatchFileName("_Manual_", Oem.CAYUGA), PatchFileName("_ManualZaldaLia_", Oem.ZALDALIA)]
        NATIVE_CLIENT_X86 = 1,

        /// <summary>
        /// Same layout as the x86 entry; only the client and localization fragments change to x64,
        /// while _Decoder_ and both manuals stay identical.
        /// </summary>
        [FeatureName("NativeClient.x64"), PatchFileName("_Client_x64_", Oem.UNSPECIFIC), PatchFileName("_Localization_x64_", Oem.UNSPECIFIC), PatchFileName("_Decoder_", Oem.UNSPECIFIC), PatchFileName("_Manual_", Oem.CAYUGA), PatchFileName("_ManualZaldaLia_", Oem.ZALDALIA)]
        NATIVE_CLIENT_X64 = 2,

        [FeatureName("OfflineViewer.x86"), PatchFileName("_Viewer_x86_", Oem.UNSPECIFIC)]
        OFFLINE_VIEWER_X86 = 3,

        [FeatureName("OfflineViewer.x64"), PatchFileName("_Viewer_x64_", Oem.UNSPECIFIC)]
        OFFLINE_VIEWER_X64 = 4,

        [FeatureName("DM_MDS"), PatchFileName("DeviceManagement_MultimediaDatabase", Oem.UNSPECIFIC)]
        DM_MDS = 5,

        [FeatureName("Core"), PatchFileName("Core", Oem.UNSPECIFIC)]
        CORE = 6,

        [FeatureName("AdminTool.x86"), PatchFileName("_AdminTool_x86_", Oem.UNSPECIFIC)]
        ADMIN_TOOL_X86 = 7,

        [FeatureName("AdminTool.x64"), PatchFileName("_AdminTool_x64_", Oem.UNSPECIFIC)]
        ADMIN_TOOL_X64 = 8,

        [FeatureName("UpdateServer"), PatchFileName("UpdateServer", Oem.UNSPECIFIC)]
        UPDATE_SERVER = 9,

        [FeatureName("UpdateClient"), PatchFileName("UpdateClient", Oem.UNSPECIFIC)]
        UPDATE_CLIENT = 10,

        /// <summary>
        /// _Decoder_ is shared with both native clients and both SDK entries, so one fragment maps
        /// to six features.
        /// </summary>
        [FeatureName("VA.x86"), PatchFileName("_VersatileApplications_x86_", Oem.UNSPECIFIC), PatchFileName("_Decoder_", Oem.UNSPECIFIC)]
        VAX86 = 11,

        [FeatureName("VA.x64"), PatchFileName("_VersatileApplications_x64_", Oem.UNSPECIFIC), PatchFileName("_Decoder_", Oem.UNSPECIFIC)]
        VAX64 = 12,

        [FeatureName("SDK.x86"), PatchFileName("_SDK_x86_", Oem.UNSPECIFIC), PatchFileName("_Decoder_", Oem.UNSPECIFIC)]
        SDKX86 = 13,

        [FeatureName("SDK.x64"), PatchFileName("_SDK_x64_", Oem.UNSPECIFIC), PatchFileName("_Decoder_", Oem.UNSPECIFIC)]
        SDKX64 = 14,

        [FeatureName("OPC"), PatchFileName("_OPC_", Oem.UNSPECIFIC)]
        OPC = 15,

        [FeatureName("WebClient"), PatchFileName("_WebClient_", Oem.UNSPECIFIC)]
        WEB_CLIENT = 16,

        [FeatureName("BVIClient64"), PatchFileName("_BVIClient_", Oem.UNSPECIFIC), PatchFileName("_BVIManual_", Oem.UNSPECIFIC)]
        BVI_CLIENT = 17,

        /// <summary>
        /// _BVIManual_ also appears under BVI_CLIENT, so both BVI features list the same manual
        /// fragment.
        /// </summary>
        [FeatureName("BVIServer"), PatchFileName("_BVIServer_", Oem.UNSPECIFIC), PatchFileName("_BVIVMSIntf_", Oem.UNSPECIFIC), PatchFileName("_BVIAdminTool_", Oem.UNSPECIFIC), PatchFileName("_BVIManual_", Oem.UNSPECIFIC)]
        BVI_SERVER = 18,

        [FeatureName("BVIWebService"), PatchFileName("_BVIWebService_", Oem.UNSPECIFIC)]
        BVI_WEB_SERVICE = 19,

        [FeatureName("Ocularis"), PatchFileName("_Ocularis_", Oem.UNSPECIFIC)]
        OCULARIS = 20,

        /// <summary>
        /// Shares the UpdateClient fragment with UPDATE_CLIENT, so that fragment maps to two
        /// features.
        /// </summary>
        [FeatureName("LanratraUpdateAgent"), PatchFileName("UpdateClient", Oem.UNSPECIFIC)]
        LANRATRA_UPDATE_AGENT = 21,
    }
}
