/*
 * Holds assembly-qualified type names as string constants, each naming a designer, editor, type
 * converter or serializer type together with the assembly that defines it. Every value is built by
 * joining literals with +, and the compiler folds each sum into one constant string, so every
 * member can be used wherever C# demands a compile-time constant, such as an attribute argument.
 * Most entries end with the shared KeyToken suffix and repeat the same Version part. The entries
 * that name System.Design types spell out their own version, culture and token instead. No member
 * reads another at run time, and nothing depends on call order.
 */
namespace Telerik.WinControls
{
    using System;
    using System.ComponentModel;
    using System.ComponentModel.Design;
    using System.Runtime.InteropServices;

    /// <summary>
    /// Represents a class that holds designers' constant strings.
    /// </summary>
    [ComVisible(false)]
    [EditorBrowsable(EditorBrowsableState.Never)]
    public class DesignerConsts
    {
        /// <summary>
        /// Shared tail for every type name in an assembly signed with this token. It starts with ",
        /// " so it can be appended straight after the Version part and still give a well-formed
        /// comma-separated name. Being const, its value is copied into each constant below and into
        /// any compiled assembly that reads those constants, so a change here only reaches other
        /// assemblies once they are rebuilt.
        /// </summary>
        public const string KeyToken = ", Culture=neutral, PublicKeyToken=5bb2a467cbec794e";

        /// <summary>
        /// Traced example: the three parts join into
        /// "Telerik.WinControls.UI.Design.RadItemDesigner, Telerik.WinControls.UI.Design,
        /// Version=2013.1.321.20, Culture=neutral, PublicKeyToken=5bb2a467cbec794e". That is the
        /// full type name, then the assembly's simple name, version, culture and token. The Version
        /// literal is written out in each constant rather than shared, so changing it means editing
        /// every line that carries it.
        /// </summary>
        public const string RadItemDesignerString = "Telerik.WinControls.UI.Design.RadItemDesigner, Telerik.WinControls.UI.Design" + ", Version=2013.1.321.20" + KeyToken;

        public const string RadControlDesignerString = "Telerik.WinControls.UI.Design.RadControlDesigner, Telerik.WinControls.UI.Design" + ", Version=2013.1.321.20" + KeyToken;

        public const string RadControlDesignerLiteString = "Telerik.WinControls.UI.Design.RadControlDesignerLite, Telerik.WinControls.UI.Design" + ", Version=2013.1.321.20" + KeyToken;

        public const string RadControlAutoSizeDesignerString = "Telerik.WinControls.UI.Design.RadControlAutoSizeDesigner, Telerik.WinControls.UI.Design" + ", Version=2013.1.321.20" + KeyToken;

        public const string RadScreenTipDocumentDesignerString = "Telerik.WinControls.UI.Design.RadScreenTipDocumentDesigner, Telerik.WinControls.UI.Design" + ", Version=2013.1.321.20" + KeyToken;

        /// <summary>
        /// The constant is named CustomShapeDesignerString, but the type inside the string is
        /// OldShapeEditor. The string, not the constant name, identifies the type, so search for
        /// that name when tracking down the class.
        /// </summary>
        public const string CustomShapeDesignerString = "Telerik.WinControls.OldShapeEditor, Telerik.WinControls.UI.Design" + ", Version=2013.1.321.20" + KeyToken;
        
        public const string InputBindingEditorString = "Telerik.WinControls.UI.Design.InputBindingEditor, Telerik.WinControls.UI.Design" + ", Version=2013.1.321.20" + KeyToken;
        
        public const string ShadowSettingsConverterString = "Telerik.WinControls.UI.Design.ShadowSettingsConverter, Telerik.WinControls.UI.Design" + ", Version=2013.1.321.20" + KeyToken;
  
        public const string RadItemCollectionEditorString = "Telerik.WinControls.UI.Design.RadItemCollectionEditor, Telerik.WinControls.UI.Design" + ", Version=2013.1.321.20" + KeyToken;

        public const string ShortcutsDesignerString = "Telerik.WinControls.UI.Design.ShortcutsDesigner, Telerik.WinControls.UI.Design" + ", Version=2013.1.321.20" + KeyToken;

        /// <summary>
        /// Serializer type names sit beside the designer and editor names. Each follows the same
        /// shape: type full name, assembly, version, then the KeyToken tail.
        /// </summary>
        public const string RadControlCodeDomSerializerString = "Telerik.WinControls.UI.Design.RadControlCodeDomSerializer, Telerik.WinControls.UI.Design" + ", Version=2013.1.321.20" + KeyToken;
        

        public const string DataPointCodeDomSerializerString = "Telerik.WinControls.UI.Design.DataPointCodeDomSerializer, Telerik.WinControls.UI.Design" + ", Version=2013.1.321.20" + KeyToken;

        public const string CodeDomSerializerString = "System.ComponentModel.Design.Serialization.CodeDomSerializer, System.Design" + ", Version=2.0.0.0" + ", Culture=neutral, PublicKeyToken=b03f5f7f11d50a3a"; 

        public const string RadItemCodeDomSerializerString = "Telerik.WinControls.UI.Design.RadItemCodeDomSerializer, Telerik.WinControls.UI.Design" + ", Version=2013.1.321.20" + KeyToken;

        public const string RadBreadCrumbDesignerString = "Telerik.WinControls.UI.Design.RadBreadCrumbDesigner, Telerik.WinControls.UI.Design" + ", Version=2013.1.321.20" + KeyToken;

        public const string RadThemeComponentBaseDesignerString = "Telerik.WinControls.UI.Design.RadThemeComponentBaseDesigner, Telerik.WinControls.UI.Design" + ", Version=2013.1.321.20" + KeyToken;

        public const string RadThemeManagerDesignerString = "Telerik.WinControls.UI.Design.RadThemeManagerDesigner, Telerik.WinControls.UI.Design" + ", Version=2013.1.321.20" + KeyToken;

        public const string RadDesktopAlertDesignerString = "Telerik.WinControls.UI.Design.RadDesktopAlertDesigner, Telerik.WinControls.UI.Design" + ", Version=2013.1.321.20" + KeyToken;

        /// <summary>
        /// This entry differs from its neighbours. The type sits in the
        /// Telerik.WinControls.UI.Design namespace, but the assembly part is Telerik.WinControls,
        /// not Telerik.WinControls.UI.Design. In an assembly-qualified name the namespace and the
        /// assembly are independent, so both parts must be kept exactly as written.
        /// </summary>
        public const string ImageTypeConverterString = "Telerik.WinControls.UI.Design.ImageTypeConverter, Telerik.WinControls" + ", Version=2013.1.321.20" + KeyToken;


        public const string ThemeNameEditorString = "Telerik.WinControls.UI.Design.ThemeNameEditor, Telerik.WinControls.UI.Design" + ", Version=2013.1.321.20" + KeyToken;

        public const string ImageIndexEditorString = "Telerik.WinControls.UI.Design.ImageIndexEditor, Telerik.WinControls.UI.Design" + ", Version=2013.1.321.20" + KeyToken;

        public const string ImageKeyEditorString = "Telerik.WinControls.UI.Design.ImageKeyEditor, Telerik.WinControls.UI.Design" + ", Version=2013.1.321.20" + KeyToken;

        public const string NoneExcludedImageIndexConverterString = "Telerik.WinControls.UI.Design.NoneExcludedImageIndexConverter, Telerik.WinControls.UI.Design" + ", Version=2013.1.321.20" + KeyToken;
        
        public const string RadImageKeyConverterString = "Telerik.WinControls.UI.Design.RadImageKeyConverter, Telerik.WinControls.UI.Design" + ", Version=2013.1.321.20" + KeyToken;
        
        /// <summary>
        /// Another System.Design framework type carrying its own inline version, culture and token.
        /// It follows the same pattern as CodeDomSerializerString.
        /// </summary>
        public const string FileNameEditorString = "System.Windows.Forms.Design.FileNameEditor, System.Design" + ", Version=2.0.0.0" + ", Culture=neutral, PublicKeyToken=b03f5f7f11d50a3a";

        public const string ShadowSettingsEditorString = "Telerik.WinControls.UI.Design.ShadowSettingsEditor, Telerik.WinControls.UI.Design" + ", Version=2013.1.321.20" + KeyToken;

        public const string RadSplitButtonElementDesignerString = "Telerik.WinControls.UI.Design.RadSplitButtonElementDesigner, Telerik.WinControls.UI.Design" + ", Version=2013.1.321.20" + KeyToken;

        public const string RadPanelBarGroupDesignerString = "Telerik.WinControls.UI.Design.RadPanelBarGroupDesigner, Telerik.WinControls.UI.Design" + ", Version=2013.1.321.20" + KeyToken;

        public const string RadPanelBarDesignerString = "Telerik.WinControls.UI.Design.RadPanelBarDesigner, Telerik.WinControls.UI.Design" + ", Version=2013.1.321.20" + KeyToken;

        public const string RadTabItemDesignerString = "Telerik.WinControls.UI.Design.RadTabItemDesigner, Telerik.WinControls.UI.Design" + ", Version=2013.1.321.20" + KeyToken;

        public const string RadButtonItemDesignerString = "Telerik.WinControls.UI.Design.RadButtonItemDesigner, Telerik.WinControls.UI.Design" + ", Version=2013.1.321.20" + KeyToken;

        public const string RadGalleryElementDesignerString = "Telerik.WinControls.UI.Design.RadGalleryElementDesigner, Telerik.WinControls.UI.Design" + ", Version=2013.1.321.20" + KeyToken;

        public const string RadRotatorDesignerString = "Telerik.WinControls.UI.Design.RadRotatorDesigner, Telerik.WinControls.UI.Design" + ", Version=2013.1.321.20" + KeyToken;

        public const string RadRibbonBarButtonGroupDesignerString = "Telerik.WinControls.UI.Design.RadRibbonBarButtonGroupDesigner, Telerik.WinControls.UI.Design" + ", Version=2013.1.321.20" + KeyToken;

        public const string ContextualTabGroupDesignerString = "Telerik.WinControls.UI.Design.ContextualTabGroupDesigner, Telerik.WinControls.UI.Design" + ", Version=2013.1.321.20" + KeyToken;

        public const string RadTabStripDesignerString = "Telerik.WinControls.UI.Design.RadTabStripDesigner, Telerik.WinControls.UI.Design" + ", Version=2013.1.321.20" + KeyToken;

        public const string RadGroupBoxDesignerString = "Telerik.WinControls.UI.Design.RadGroupBoxDesigner, Telerik.WinControls.UI.Design" + ", Version=2013.1.321.20" + KeyToken;        

        public const string RadScrollablePanelDesignerString = "Telerik.WinControls.UI.Design.RadScrollablePanelDesigner, Telerik.WinControls.UI.Design" + ", Version=2013.1.321.20" + KeyToken;

        public const string RadRibbonBarGroupDesignerString = "Telerik.WinControls.UI.Design.RadRibbonBarGroupDesigner, Telerik.WinControls.UI.Design" + ", Version=2013.1.321.20" + KeyToken;

        public const string RadMenuItemDesignerString = "Telerik.WinControls.UI.Design.RadMenuItemDesigner, Telerik.WinControls.UI.Design" + ", Version=2013.1.321.20" + KeyToken;

        public const string ContextualTabGroupTabsEditorString = "Telerik.WinControls.UI.Design.ContextualTabGroupTabsEditor, Telerik.WinControls.UI.Design" + ", Version=2013.1.321.20" + KeyToken;

        public const string RadDropDownButtonDesignerString = "Telerik.WinControls.UI.Design.RadDropDownButtonDesigner, Telerik.WinControls.UI.Design" + ", Version=2013.1.321.20" + KeyToken;

        public const string RadMenuDesignerString = "Telerik.WinControls.UI.Design.RadMenuDesigner, Telerik.WinControls.UI.Design" + ", Version=2013.1.321.20" + KeyToken;

        public const string RadRibbonBarDesignerString = "Telerik.WinControls.UI.Design.RadRibbonBarDesigner, Telerik.WinControls.UI.Design" + ", Version=2013.1.321.20" + KeyToken;

        public const string RadDropDownButtonElementDesignerString = "Telerik.WinControls.UI.Design.RadDropDownButtonElementDesigner, Telerik.WinControls.UI.Design" + ", Version=2013.1.321.20" + KeyToken;
        
        public const string RadApplicationMenuDesignerString = "Telerik.WinControls.UI.Design.RadApplicationMenuDesigner, Telerik.WinControls.UI.Design" + ", Version=2013.1.321.20" + KeyToken;

        public const string RadContextMenuDesignerString = "Telerik.WinControls.UI.Design.RadContextMenuDesigner, Telerik.WinControls.UI.Design" + ", Version=2013.1.321.20" + KeyToken;

        public const string RadImageTypeEditorString = "Telerik.WinControls.UI.Design.RadImageTypeEditor, Telerik.WinControls.UI.Design" + ", Version=2013.1.321.20" + KeyToken;

        public const string CommandTabsCollectionEditorString = "Telerik.WinControls.UI.Design.CommandTabsCollectionEditor, Telerik.WinControls.UI.Design" + ", Version=2013.1.321.20" + KeyToken;

        public const string LayoutElementDesignerString = "Telerik.WinControls.UI.Design.LayoutElementDesigner, Telerik.WinControls.UI.Design" + ", Version=2013.1.321.20" + KeyToken;

        public const string DockingManagerDesignerString = "Telerik.WinControls.UI.Design.DockingManagerDesigner, Telerik.WinControls.UI.Design" + ", Version=2013.1.321.20" + KeyToken;

        public const string RadSchedulerNavigatorDesignerString = "Telerik.WinControls.UI.Design.RadSchedulerNavigatorDesigner, Telerik.WinControls.UI.Design" + ", Version=2013.1.321.20" + KeyToken;

        public const string DockSiteDesignerString = "Telerik.WinControls.UI.Design.DockSiteDesigner, Telerik.WinControls.UI.Design" + ", Version=2013.1.321.20" + KeyToken;

        public const string DockThemeNameEditorString = "Telerik.WinControls.UI.Design.DockThemeNameEditor, Telerik.WinControls.UI.Design" + ", Version=2013.1.321.20" + KeyToken;

        public const string RadContextMenuManagerDesignerString = "Telerik.WinControls.UI.Design.RadContextMenuManagerDesigner, Telerik.WinControls.UI.Design" + ", Version=2013.1.321.20" + KeyToken;

        /// <summary>
        /// A framework editor type from System.Design. Like the other System.Design entries, it
        /// does not use KeyToken.
        /// </summary>
        public const string MultilineStringEditorString = "System.ComponentModel.Design.MultilineStringEditor, System.Design" + ", Version=2.0.0.0" + ", Culture=neutral, PublicKeyToken=b03f5f7f11d50a3a";

        public const string RadPageViewPageCollectionEditorString = "Telerik.WinControls.UI.Design.RadPageViewPageCollectionEditor, Telerik.WinControls.UI.Design" + ", Version=2013.1.321.20" + KeyToken;

        public const string RadPageViewDesignerString = "Telerik.WinControls.UI.Design.RadPageViewDesigner, Telerik.WinControls.UI.Design" + ", Version=2013.1.321.20" + KeyToken;
        
        public const string RadPageViewPageDesignerString = "Telerik.WinControls.UI.Design.RadPageViewPageDesigner, Telerik.WinControls.UI.Design" + ", Version=2013.1.321.20" + KeyToken;

        /// <summary>
        /// The constant name says DataItemCollectionDesigner, but the type inside the string is
        /// RadListControlCollectionEditor. Rely on the string's type name, not the member name.
        /// </summary>
        public const string RadListControlDataItemCollectionDesignerString = "Telerik.WinControls.UI.Design.RadListControlCollectionEditor, Telerik.WinControls.UI.Design" + ", Version=2013.1.321.20" + KeyToken;

        public const string RadImageShapeEditorString = "Telerik.WinControls.UI.Design.RadImageShapeEditor, Telerik.WinControls.UI.Design" + ", Version=2013.1.321.20" + KeyToken;

        public const string RadListControlDesignerString = "Telerik.WinControls.UI.Design.RadListControlDesigner, Telerik.WinControls.UI.Design" + ", Version=2013.1.321.20" + KeyToken;

        public const string RadCommandBarDesignerString = "Telerik.WinControls.UI.Design.RadCommandBarDesigner, Telerik.WinControls.UI.Design" + ", Version=2013.1.321.20" + KeyToken;

        public const string CommandBarStripElementDesignerString = "Telerik.WinControls.UI.Design.CommandBarStripElementDesigner, Telerik.WinControls.UI.Design" + ", Version=2013.1.321.20" + KeyToken;

        /// <summary>
        /// The member name includes "Panel", but the named type is
        /// RadCommandBarToolstripsHolderDesigner. The two differ, so match on the string.
        /// </summary>
        public const string RadCommandBarToolstripsHolderPanelDesignerString = "Telerik.WinControls.UI.Design.RadCommandBarToolstripsHolderDesigner, Telerik.WinControls.UI.Design" + ", Version=2013.1.321.20" + KeyToken;

        public const string CommandBarStripElementCollectionEditorString = "Telerik.WinControls.UI.Design.CommandBarStripElementCollectionEditor, Telerik.WinControls.UI.Design" + ", Version=2013.1.321.20" + KeyToken;

        public const string CommandBarRowElementCollectionEditorString = "Telerik.WinControls.UI.Design.CommandBarRowElementCollectionEditor, Telerik.WinControls.UI.Design" + ", Version=2013.1.321.20" + KeyToken;        

        public const string RadCommandBarBaseItemCollectionEditorString = "Telerik.WinControls.UI.Design.RadCommandBarBaseItemCollectionEditor, Telerik.WinControls.UI.Design" + ", Version=2013.1.321.20" + KeyToken;

        public const string RadWizardDesignerString = "Telerik.WinControls.UI.Design.RadWizardDesigner, Telerik.WinControls.UI.Design" + ", Version=2013.1.321.20" + KeyToken;        
        
        public const string RadCalculatorDesignerString = "Telerik.WinControls.UI.Design.RadCalculatorDesigner, Telerik.WinControls.UI.Design" + ", Version=2013.1.321.20" + KeyToken;

        public const string RadWizardPageCollectionEditorString = "Telerik.WinControls.UI.Design.RadWizardPageCollectionEditor, Telerik.WinControls.UI.Design" + ", Version=2013.1.321.20" + KeyToken;

        /// <summary>
        /// The member name uses "Items", but the type in the string is
        /// RadRibbonBarBackstageItemCollectionEditor, with a singular "Item". A search using the
        /// plural will miss the class.
        /// </summary>
        public const string RadRibbonBarBackstageItemsCollectionEditorString = "Telerik.WinControls.UI.Design.RadRibbonBarBackstageItemCollectionEditor, Telerik.WinControls.UI.Design" + ", Version=2013.1.321.20" + KeyToken;

        public const string RadRibbonBarBackstageViewDesignerString = "Telerik.WinControls.UI.Design.RadRibbonBarBackstageViewDesigner, Telerik.WinControls.UI.Design" + ", Version=2013.1.321.20" + KeyToken;

        public const string BackstageViewPageDesignerString = "Telerik.WinControls.UI.Design.BackstageViewPageDesigner, Telerik.WinControls.UI.Design" + ", Version=2013.1.321.20" + KeyToken;

        /// <summary>
        /// This constant and the next two are named as "Designer" strings. The types they point to
        /// are ListView…CollectionEditor classes, each for items, groups and columns respectively.
        /// </summary>
        public const string ListViewItemCollectionDesignerString = "Telerik.WinControls.UI.Design.ListViewItemCollectionEditor, Telerik.WinControls.UI.Design" + ", Version=2013.1.321.20" + KeyToken;

        public const string ListViewGroupCollectionDesignerString = "Telerik.WinControls.UI.Design.ListViewGroupCollectionEditor, Telerik.WinControls.UI.Design" + ", Version=2013.1.321.20" + KeyToken;

        public const string ListViewColumnCollectionDesignerString = "Telerik.WinControls.UI.Design.ListViewColumnCollectionEditor, Telerik.WinControls.UI.Design" + ", Version=2013.1.321.20" + KeyToken;
        
        public const string RadListViewDesignerString = "Telerik.WinControls.UI.Design.RadListViewDesigner, Telerik.WinControls.UI.Design" + ", Version=2013.1.321.20" + KeyToken;

        public const string RadMaskEditBoxDesignerString = "Telerik.WinControls.UI.Design.RadMaskEditBoxDesigner, Telerik.WinControls.UI.Design" + ", Version=2013.1.321.20" + KeyToken;

        public const string RadPropertyGridDesignerString = "Telerik.WinControls.UI.Design.RadPropertyGridDesigner, Telerik.WinControls.UI.Design" + ", Version=2013.1.321.20" + KeyToken;

        public const string FormattingObjectCollectionEditorString = "Telerik.WinControls.UI.Design.FormattingObjectCollectionEditor, Telerik.WinControls.UI.Design" + ", Version=2013.1.321.20" + KeyToken;

        public const string RadCarouselDesignerString = "Telerik.WinControls.UI.Design.RadCarouselDesigner, Telerik.WinControls.UI.Design" + ", Version=2013.1.321.20" + KeyToken;

        public const string RadSplitterDesignerString = "Telerik.WinControls.UI.Design.RadSplitterDesigner, Telerik.WinControls.UI.Design" + ", Version=2013.1.321.20" + KeyToken;

        public const string RadSplitContainerDesignerString = "Telerik.WinControls.UI.Design.RadSplitContainerDesigner, Telerik.WinControls.UI.Design" + ", Version=2013.1.321.20" + KeyToken;
        
        /// <summary>
        /// The member name carries the Rad prefix, but the string names SplitPanelDesigner without
        /// it. Rely on the string's type name.
        /// </summary>
        public const string RadSplitPanelDesignerString = "Telerik.WinControls.UI.Design.SplitPanelDesigner, Telerik.WinControls.UI.Design" + ", Version=2013.1.321.20" + KeyToken;

        public const string RadTreeViewDesignerString = "Telerik.WinControls.UI.Design.RadTreeViewDesigner, Telerik.WinControls.UI.Design" + ", Version=2013.1.321.20" + KeyToken;

        public const string RadGridViewDesignerString = "Telerik.WinControls.UI.Design.RadGridViewDesigner, Telerik.WinControls.UI.Design" + ", Version=2013.1.321.20" + KeyToken;

        public const string RadChartViewDesignerString = "Telerik.WinControls.UI.Design.RadChartViewDesigner, Telerik.WinControls.UI.Design" + ", Version=2013.1.321.20" + KeyToken;

        public const string RadDockDesignerString = "Telerik.WinControls.UI.Design.RadDockDesigner, Telerik.WinControls.UI.Design" + ", Version=2013.1.321.20" + KeyToken;

        public const string RadSchedulerDesignerString = "Telerik.WinControls.UI.Design.RadSchedulerDesigner, Telerik.WinControls.UI.Design" + ", Version=2013.1.321.20" + KeyToken;

        public const string RadMultiColumnComboDesignerString = "Telerik.WinControls.UI.Design.RadMultiColumnComboDesigner, Telerik.WinControls.UI.Design" + ", Version=2013.1.321.20" + KeyToken;

        /// <summary>
        /// The constant ends in EditorString, but the named type is TextOrHtmlSelector with no
        /// Editor suffix.
        /// </summary>
        public const string TextOrHtmlSelectorEditorString = "Telerik.WinControls.UI.Design.TextOrHtmlSelector, Telerik.WinControls.UI.Design" + ", Version=2013.1.321.20" + KeyToken;

        public const string RadStatusStripDesignerString = "Telerik.WinControls.UI.Design.RadStatusStripDesigner, Telerik.WinControls.UI.Design" + ", Version=2013.1.321.20" + KeyToken;

        public const string RadTilePanelDesignerString = "Telerik.WinControls.UI.Design.RadTilePanelDesigner, Telerik.WinControls.UI.Design" + ", Version=2013.1.321.20" + KeyToken;

        public const string RadTileElementDesignerString = "Telerik.WinControls.UI.Design.RadTileElementDesigner, Telerik.WinControls.UI.Design" + ", Version=2013.1.321.20" + KeyToken;
        /// <summary>
        /// Follows the same format as its neighbours: the type full name, the UI.Design assembly,
        /// the shared Version part and the KeyToken tail.
        /// </summary>
        public const string TileGroupElementDesignerString = "Telerik.WinControls.UI.Design.TileGroupElementDesigner, Telerik.WinControls.UI.Design" + ", Version=2013.1.321.20" + KeyToken;

        public const string LiveTileFrameCollectionEditorString = "Telerik.WinControls.UI.Design.LiveTileFrameCollectionEditor, Telerik.WinControls.UI.Design" + ", Version=2013.1.321.20" + KeyToken;

        public const string RadPrintDocumentDesignerString = "Telerik.WinControls.UI.Design.RadPrintDocumentDesigner, Telerik.WinControls.UI.Design" + ", Version=2013.1.321.20" + KeyToken;

        public const string RadTextBoxControlDesignerString = "Telerik.WinControls.UI.Design.RadTextBoxControlDesigner, Telerik.WinControls.UI.Design" + ", Version=2013.1.321.20" + KeyToken;

        public const string RadAutoCompleteBoxControlDesignerString = "Telerik.WinControls.UI.Design.RadAutoCompleteBoxControlDesigner, Telerik.WinControls.UI.Design" + ", Version=2013.1.321.20" + KeyToken;

        /// <summary>
        /// Unlike most members, this name has no "String" suffix even though it holds a type-name
        /// string. Callers must use it exactly as declared. Its value names a System.Design
        /// framework type with an inline version and token.
        /// </summary>
        public const string StringArrayEditor = "System.Windows.Forms.Design.StringArrayEditor, System.Design" + ", Version=2.0.0.0" + ", Culture=neutral, PublicKeyToken=b03f5f7f11d50a3a";

        /// <summary>
        /// The long member name maps to the shorter type AutoCompleteDataMemberFieldEditor in the
        /// UI.Design assembly.
        /// </summary>
        public const string RadTextBoxControlAutoCompleteDataMemberFieldEditorString = "Telerik.WinControls.UI.Design.AutoCompleteDataMemberFieldEditor, Telerik.WinControls.UI.Design" + ", Version=2013.1.321.20" + KeyToken;

        /// <summary>
        /// The member is named DataFieldTypeConverterString, but the framework type in the string
        /// is DataMemberFieldConverter from System.Design. That is why the inline framework version
        /// and token are used rather than KeyToken.
        /// </summary>
        public const string DataFieldTypeConverterString = "System.Windows.Forms.Design.DataMemberFieldConverter, System.Design" + ", Version=2.0.0.0" + ", Culture=neutral, PublicKeyToken=b03f5f7f11d50a3a";

        /// <summary>
        /// The member name doubles "Editor", but the named type is PivotGroupsCollectionEditor.
        /// This entry and the next two name collection editors for the pivot groups, aggregates and
        /// filters.
        /// </summary>
        public const string PivotGroupsEditorCollectionEditorString = "Telerik.WinControls.UI.Design.PivotGroupsCollectionEditor, Telerik.WinControls.UI.Design" + ", Version=2013.1.321.20" + KeyToken;

        public const string PivotAggregatesCollectionEditorString = "Telerik.WinControls.UI.Design.PivotAggregatesCollectionEditor, Telerik.WinControls.UI.Design" + ", Version=2013.1.321.20" + KeyToken;

        public const string PivotFiltersCollectionEditorString = "Telerik.WinControls.UI.Design.PivotFiltersCollectionEditor, Telerik.WinControls.UI.Design" + ", Version=2013.1.321.20" + KeyToken;

        /// <summary>
        /// Pivot grid and field-list designers use the same UI.Design assembly and KeyToken tail as
        /// the rest.
        /// </summary>
        public const string RadPivotGridDesignerString = "Telerik.WinControls.UI.Design.RadPivotGridDesigner, Telerik.WinControls.UI.Design" + ", Version=2013.1.321.20" + KeyToken;

        public const string PivotFieldListDesignerString = "Telerik.WinControls.UI.Design.PivotFieldListDesigner, Telerik.WinControls.UI.Design" + ", Version=2013.1.321.20" + KeyToken;

        /// <summary>
        /// The member name has no "String" suffix and uses the plural "Names". The type in the
        /// string is PivotPropertyNameEditor, in the singular.
        /// </summary>
        public const string PivotPropertyNamesEditor = "Telerik.WinControls.UI.Design.PivotPropertyNameEditor, Telerik.WinControls.UI.Design" + ", Version=2013.1.321.20" + KeyToken;

        /// <summary>
        /// Another member without the "String" suffix. It names a System.Design framework editor,
        /// so it carries the framework's inline version, culture and token.
        /// </summary>
        public const string DataMemberListEditor = "System.Windows.Forms.Design.DataMemberListEditor, System.Design" + ", Version=2.0.0.0" + ", Culture=neutral, PublicKeyToken=b03f5f7f11d50a3a";

        /// <summary>
        /// The viewer navigator and viewer designers follow the common UI.Design pattern with the
        /// shared Version part and KeyToken.
        /// </summary>
        public const string PdfViewerNavigatorDesignerString = "Telerik.WinControls.UI.Design.PdfViewerNavigatorDesigner, Telerik.WinControls.UI.Design" + ", Version=2013.1.321.20" + KeyToken;

        public const string PdfViewerDesignerString = "Telerik.WinControls.UI.Design.PdfViewerDesigner, Telerik.WinControls.UI.Design" + ", Version=2013.1.321.20" + KeyToken;

        /// <summary>
        /// The member says RangeCollectionEditor, but the string names
        /// RadTrackBarControlCollectionEditor. Go by the string when locating the class.
        /// </summary>
        public const string RadTrackBarRangeCollectionEditorString = "Telerik.WinControls.UI.Design.RadTrackBarControlCollectionEditor, Telerik.WinControls.UI.Design" + ", Version=2013.1.321.20" + KeyToken;

        /// <summary>
        /// Last entry, in the common format. Adding a constant after it needs the same three parts:
        /// the full type name with assembly, the Version part, and either KeyToken or a full inline
        /// culture and token for framework assemblies.
        /// </summary>
        public const string RadTrackBarDesignerString = "Telerik.WinControls.UI.Design.RadTrackBarDesigner, Telerik.WinControls.UI.Design" + ", Version=2013.1.321.20" + KeyToken;
    }
}
