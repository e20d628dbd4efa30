/*
 * Builds the list of driver IC versions that the ArrayChipMarker catalogue holds for a chip or
 * group code, together with whether that code is supported. The code is matched first as a plain
 * chip code and then as a group code. Every catalogue entry whose version carries the same ChipID
 * then becomes a ChipVersion, with its sub-version notices translated.
 */
using ChipCommon.Model;
using LangStrResource;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;

namespace LCTDataContext
{
    /// <summary>
    /// 获取驱动IC的ID和版本信息
    /// </summary>
    public static class ChipsVersionHelper
    {
        /// <summary>
        /// 获取驱动IC的ID和版本信息
        /// </summary>
        /// <param name="chipCode"></param>
        /// <returns></returns>
        public static ChipsVersionInfo GetChipsVersionInfo(int chipCode)
        {
            ChipsVersionInfo chipsInfo = new ChipsVersionInfo()
            {
                ChipsVersion = new List<ChipVersion>(),
                IsSupport = false
            };
            // Zero is treated as no chip: unsupported, with an empty version list.
            if (chipCode == 0)
            {
                return chipsInfo;
            }
            var marker = ArrayChipMarker.Instance;
            List<ChipConfig> listConfigs = marker.GetChipInfo();
            bool isGroupCode = false;
            // A plain chip code only matches entries outside any group (GroupCode of zero or
            // less); otherwise the code is tried as a group code. For example, an entry with
            // ChipCode 3 and GroupCode 5 is found by 5, and each reported ChipID is then the
            // GroupCode of its entry.
            ChipConfig chipInfoTemp = listConfigs.FirstOrDefault(r => r.ChipCode == chipCode && !(r.GroupCode > 0));
            if (chipInfoTemp == null)
            {
                isGroupCode = true;
                chipInfoTemp = listConfigs.FirstOrDefault(r => r.GroupCode == chipCode);
            }
            if (chipInfoTemp == null)
            {
                return chipsInfo;
            }

            // A known chip with no version data counts as supported but returns no versions.
            if (chipInfoTemp.ChipVersion == null)
            {
                chipsInfo.IsSupport = true;
                return chipsInfo;
            }
            chipsInfo.IsSupport = true;
            // Collects every entry sharing this ChipID, so versions listed under other chip codes
            // with the same ChipID are reported too.
            List<ChipConfig> listVerConfigs = listConfigs.Where(t => t.ChipVersion != null && t.ChipVersion.ChipID == chipInfoTemp.ChipVersion.ChipID).ToList();

            if (!listVerConfigs.Any())
            {
                return chipsInfo;
            }

            // The English dictionary is loaded only when there is no WPF Application; otherwise
            // notices are translated through ModeBase.GetLangStrEx.
            ResourceDictionary resInfo = new ResourceDictionary();
            if (Application.Current == null)
            {
                resInfo = Language.LanguageHelper.GetLanguage("en");
            }
            foreach (var item in listVerConfigs)
            {
                ChipVersion temp = new ChipVersion()
                {

                    ChipID = isGroupCode ? item.GroupCode : item.ChipCode,
                    Version = item.ChipVersion.Version,
                    IsFirstVer = item.ChipVersion.IsFirstVer,
                    SubVers = new List<SubVersionInfo>(),
                };
                if (item.ChipVersion.SubVers != null)
                {
                    foreach (var subVer in item.ChipVersion.SubVers)
                    {
                        // With no application, a null notice or no matching key gives an empty
                        // string rather than the raw key.
                        string notice = Application.Current != null ? ModeBase.GetLangStrEx("", subVer.Notice) : (subVer.Notice != null && resInfo.Contains(subVer.Notice) ? resInfo[subVer.Notice].ToString() : "");
                        temp.SubVers.Add(new SubVersionInfo()
                        {
                            Notice = String.IsNullOrEmpty(subVer.Notice) ? "" : notice,
                            Revision = subVer.Revision,
                            Version = subVer.Version
                        });
                    }
                }
                chipsInfo.ChipsVersion.Add(temp);

            }
            return chipsInfo;
        }
    }
}
