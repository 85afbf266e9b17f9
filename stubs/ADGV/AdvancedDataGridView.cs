// Stand-in for Zuby.ADGV's AdvancedDataGridView: a plain DataGridView that keeps the filter/sort settings
// and the menu translations it is given, without the filter and sort menus themselves.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;

namespace Zuby.ADGV
{
    public class AdvancedDataGridView : DataGridView
    {
        public enum TranslationKey
        {
            ADGVSortDateTimeASC, ADGVSortDateTimeDESC, ADGVSortBoolASC, ADGVSortBoolDESC,
            ADGVSortNumASC, ADGVSortNumDESC, ADGVSortTextASC, ADGVSortTextDESC,
            ADGVAddCustomFilter, ADGVCustomFilter, ADGVClearFilter, ADGVClearSort,
            ADGVButtonFilter, ADGVButtonUndofilter, ADGVNodeSelectAll, ADGVNodeSelectEmpty,
            ADGVNodeSelectTrue, ADGVNodeSelectFalse, ADGVFilterChecklistDisable,
            ADGVEquals, ADGVDoesNotEqual, ADGVEarlierThan, ADGVEarlierThanOrEqualTo,
            ADGVLaterThan, ADGVLaterThanOrEqualTo, ADGVBetween, ADGVGreaterThan,
            ADGVGreaterThanOrEqualTo, ADGVLessThan, ADGVLessThanOrEqualTo,
            ADGVBeginsWith, ADGVDoesNotBeginWith, ADGVEndsWith, ADGVDoesNotEndWith,
            ADGVContains, ADGVDoesNotContain, ADGVInvalidValue, ADGVFilterStringDescription,
            ADGVFormTitle, ADGVLabelColumnNameText, ADGVLabelAnd, ADGVButtonOk, ADGVButtonCancel
        }

        /// <summary>
        /// Menu texts by TranslationKey name; each starts as its key name.
        /// </summary>
        public static Dictionary<string, string> Translations { get; } =
            Enum.GetNames(typeof(TranslationKey)).ToDictionary(k => k, k => k);

        /// <summary>
        /// Takes the texts whose keys are TranslationKey names; other keys are ignored.
        /// </summary>
        public static void SetTranslations(IDictionary<string, string> translations)
        {
            if (translations == null)
                return;
            foreach (var item in translations)
            {
                if (Translations.ContainsKey(item.Key))
                    Translations[item.Key] = item.Value;
            }
        }

        public bool FilterAndSortEnabled { get; set; }

        public bool FilterStringChangedInvokeBeforeDatasourceUpdate { get; set; }

        public bool SortStringChangedInvokeBeforeDatasourceUpdate { get; set; }

        public int MaxFilterButtonImageHeight { get; set; }
    }
}
