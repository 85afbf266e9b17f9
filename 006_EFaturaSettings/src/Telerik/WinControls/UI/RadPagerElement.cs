/*
 * Defines the calculator's visual pieces: a base button element that clips its text and drops its
 * pressed state when the mouse leaves, thin subclasses for each button role, a drop-down arrow
 * whose styling gains an IsDropDownShown state, a borderless memory indicator, and a RadCalculator
 * control. The control builds one RadCalculatorElement as its only added child and forwards Value
 * to it. The base button and the arrow register their state manager factories in static
 * constructors, so registration happens once per type before the first instance exists.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using System.Drawing.Drawing2D;

namespace Telerik.WinControls.UI
{
    [ComVisible(false)]
    public class RadCalculatorButton : LightVisualElement
    {
        /// <summary>
        /// Runs once, before the first instance is created, so the style system can resolve visual
        /// states for this type.
        /// </summary>
        static RadCalculatorButton()
        {
            ItemStateManagerFactoryRegistry.AddStateManagerFactory(new Telerik.WinControls.Styles.ItemStateManagerFactory(), typeof(RadCalculatorButton));
        }

        protected override void InitializeFields()
        {
            base.InitializeFields();
            // Text wider than the button's bounds is clipped instead of being drawn past its
            // edges.
            this.ClipText = true;
        }

        public RadCalculatorButton(string text)
        {
            this.Text = text;            
            // Without this handler, a button that is pressed and then left by the mouse would keep
            // IsMouseDown true and stay in its pressed look.
            this.MouseLeave += new EventHandler(this.RadCalculatorButton_MouseLeave);
        }

        protected override void DisposeManagedResources()
        {
            // A new delegate for the same instance and method compares equal to the one added in
            // the constructor, so this removes that subscription.
            this.MouseLeave -= new EventHandler(this.RadCalculatorButton_MouseLeave);
            base.DisposeManagedResources();
        }

        #region Event Handling

        private void RadCalculatorButton_MouseLeave(object sender, EventArgs e)
        {
            this.IsMouseDown = false;
        }

        #endregion
    }

    [ComVisible(false)]
    public class RadCalculatorOperationButtonElement : RadCalculatorButton
    {
        public RadCalculatorOperationButtonElement(string text) : base(text)
        {
        }
    }

    [ComVisible(false)]
    public class RadCalculatorCommandButtonElement : RadCalculatorButton
    {
        public RadCalculatorCommandButtonElement(string text) : base(text)
        {
        }
    }

    [ComVisible(false)]
    public class RadCalculatorDeleteButtonElement : RadCalculatorButton
    {
        public RadCalculatorDeleteButtonElement(string text) : base(text)
        {
        }
    }
    [ComVisible(false)]
    public class RadCalculatorEqualsButtonElement : RadCalculatorButton
    {
        public RadCalculatorEqualsButtonElement(string text) : base(text)
        {
        }
    }

    [ComVisible(false)]
    public class RadCalculatorMemoryButtonElement : RadCalculatorButton
    {
        public RadCalculatorMemoryButtonElement(string text) : base(text)
        {
        }
    }

    [ComVisible(false)]
    public class RadCalculatorArrowButtonElement : RadArrowButtonElement
    {
        static RadCalculatorArrowButtonElement()
        {
            // The factory receives the calculator element's IsDropDownShown property, so the
            // arrow's extra state follows that property's value.
            ItemStateManagerFactoryRegistry.AddStateManagerFactory(
                new RadCalculatorArrowButtonElementStateManagerFactory(RadCalculatorElement.IsDropDownShownProperty), typeof(RadCalculatorArrowButtonElement));
        }
    }

    [ComVisible(false)]
    public class RadCalculatorArrowButtonElementStateManagerFactory : ButtonItemStateManagerFactory
    {
        /// <summary>
        /// Property whose true value selects the IsDropDownShown state; set once at construction.
        /// </summary>
        private RadProperty dropDownProperty;

        public RadCalculatorArrowButtonElementStateManagerFactory(RadProperty dropDownProperty)
        {
            this.dropDownProperty = dropDownProperty;
        }

        protected override Telerik.WinControls.Styles.StateNodeBase CreateSpecificStates()
        {
            // The cast throws InvalidCastException if the base factory returns a node that is not
            // composite.
            Telerik.WinControls.Styles.CompositeStateNode elementRootNode = (Telerik.WinControls.Styles.CompositeStateNode)base.CreateSpecificStates();
            // The state name must match the string passed to AddDefaultVisibleStates below; the
            // condition holds only while dropDownProperty equals true.
            Telerik.WinControls.Styles.StateNodeBase middleDropDown = new Telerik.WinControls.Styles.StateNodeWithCondition("IsDropDownShown", new SimpleCondition(this.dropDownProperty, true));
            elementRootNode.AddState(middleDropDown);
            return elementRootNode;
        }

        protected override void AddDefaultVisibleStates(Telerik.WinControls.Styles.ItemStateManager sm)
        {
            base.AddDefaultVisibleStates(sm);
            sm.AddDefaultVisibleState("IsDropDownShown");
        }
    }

    [ComVisible(false)]
    public class RadCalculatorMemoryElement : LightVisualElement
    {
        public RadCalculatorMemoryElement()
        {
            // These are default overrides, not local values, so a theme or code can still replace
            // the z-index of -1, the hidden border and the 2-pixel padding on every side.
            this.SetDefaultValueOverride(RadElement.ZIndexProperty, -1);
            this.SetDefaultValueOverride(LightVisualElement.DrawBorderProperty, false);
            this.SetDefaultValueOverride(RadElement.PaddingProperty, new System.Windows.Forms.Padding(2));
        }
    }

    [ToolboxItem(false)]
    [EditorBrowsable(EditorBrowsableState.Never)]
    [Browsable(false)]
    [ComVisible(false)]
    public class RadCalculator : RadControl
    {
        #region Fields

        /// <summary>
        /// Assigned only in CreateChildItems; until then it is null, CalculatorElement returns null
        /// and Value throws NullReferenceException.
        /// </summary>
        private RadCalculatorElement calculatorElement;

        #endregion

        #region Constructor

        public RadCalculator()
        {
        }

        #endregion

        #region Methods

        protected override void CreateChildItems(RadElement parent)
        {
            base.CreateChildItems(parent);
            this.calculatorElement = new RadCalculatorElement();
            parent.Children.Add(this.calculatorElement);
        }

        #endregion

        #region Properties

        [Browsable(false)]
        public RadCalculatorElement CalculatorElement
        {
            get
            {
                return this.calculatorElement;
            }
        }

        /// <summary>
        /// Pure pass-through with no conversion or checks here; the element decides which values it
        /// accepts.
        /// </summary>
        [Browsable(false)]
        public object Value
        {
            get
            {
                return this.calculatorElement.Value;
            }
            set
            {
                this.calculatorElement.Value = value;
            }
        }

        protected override Size DefaultSize
        {
            get
            {
                // Used when no size is set explicitly: 106 pixels wide and 20 high.
                return new Size(106, 20);
            }
        }

        #endregion
    }

    [ComVisible(false)]
    public class RadCalculatorDigitButtonElement : RadCalculatorButton
    {
        public RadCalculatorDigitButtonElement(string text)
            : base(text)
        {
        }
    }
}
