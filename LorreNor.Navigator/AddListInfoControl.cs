using System;
using System.Linq;
using System.Windows.Forms;

namespace LorreNor.Navigator
{
    internal partial class AddListInfoControl : UserControl
    {
        /// <summary>
        /// Ссылка на родительский контрол.
        /// </summary>
        private readonly NavigatorListInfoPanel parentControl;

        /// <summary>
        /// Период хранения списка в днях.
        /// </summary>
        private int lifeDays;

        /// <summary>
        /// Конструктор.
        /// </summary>
        public AddListInfoControl(NavigatorListInfoPanel parentControl)
        {
            InitializeComponent();

            // Must not be null, because creating a list calls CreateList on it.
            this.parentControl = parentControl;

            // Период хранения списка по умолчанию - день.
            lifeDays = 1;

            // Подписка на события кнопок создания/отмены.
            btnCreate.Click += btnCreate_Click;
            btnCancel.Click += btnCancel_Click;

            // Подписка на события изменения текста и получения фокуса в поле ввода наименования списка.
            txtListName.TextChanged += txtListName_TextChanged;
            txtListName.Enter += txtListName_Enter;

            // Подписка на клавиатурные события и смену выбранного периода хранения списка.
            txtListName.KeyUp += control_KeyUp;
            // Only radio buttons placed directly in grpPeriod get these handlers; lifeDays starts
            // at 1 to match optDay, which the designer checks.
            foreach (RadioButton radioButton in grpPeriod.Controls.OfType<RadioButton>())
            {
                radioButton.Click += RadioButtonClick;
                radioButton.KeyUp += control_KeyUp;
            }
        }

        /// <summary>
        /// Обработчик нажатия клавиш.
        /// </summary>
        private void control_KeyUp(object sender, System.Windows.Forms.KeyEventArgs e)
        {
            switch (e.KeyCode)
            {
                case System.Windows.Forms.Keys.Return:
                    // PerformClick does nothing while btnCreate is disabled, so Enter with an
                    // empty name creates no list.
                    btnCreate.PerformClick();
                    break;
                case System.Windows.Forms.Keys.Escape:
                    btnCancel.PerformClick();
                    break;
            }
        }

        /// <summary>
        /// Обработчик нажатия ну радио-кнопку с выбором периода хранения списка.
        /// </summary>
        private void RadioButtonClick(object sender, EventArgs e)
        {
            System.Windows.Forms.RadioButton rdo = (System.Windows.Forms.RadioButton)sender;
            // Tag holds the period in days as text, e.g. "7" gives 7 for a week; "0" belongs to
            // the indefinite option.
            if (rdo != null && rdo.Tag != null) lifeDays = Convert.ToInt32(rdo.Tag);
        }

        /// <summary>
        /// Обработчик события нажатия на кнопку Создать.
        /// </summary>
        private void btnCreate_Click(object sender, EventArgs e)
        {
            // The name is passed as typed, without trimming.
            parentControl.CreateList(txtListName.Text, lifeDays);
            Close();
        }

        /// <summary>
        /// Обработчик события нажатия на кнопку Отмена.
        /// </summary>
        private void btnCancel_Click(object sender, EventArgs e)
        {
            Close();
        }

        /// <summary>
        /// Закрывает контрол.
        /// </summary>
        private void Close()
        {
            Infragistics.Win.Misc.UltraPopupControlContainer container = Infragistics.Win.Misc.UltraPopupControlContainer.FromControl(this);
            // Does nothing unless the control is shown in a popup container that is currently
            // displayed.
            if (container != null && container.IsDisplayed) container.Close();
        }

        /// <summary>
        /// Обработчик события изменения текста в поле ввода наименования списка.
        /// </summary>
        private void txtListName_TextChanged(object sender, EventArgs e)
        {
            // Only an empty name disables the button; a name of spaces alone is accepted.
            btnCreate.Enabled = !String.IsNullOrEmpty(txtListName.Text);
        }

        /// <summary>
        /// Выделяет текст в поле ввода.
        /// </summary>
        private void txtListName_Enter(object sender, EventArgs e)
        {
            // Selecting all lets new typing replace the previous name.
            txtListName.SelectAll();
        }

    }
}
