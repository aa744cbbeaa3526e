using System.Drawing;
using System.Windows.Forms;
using LorreNor.Uc.Infrastructure.Interface.Services;
using Microsoft.Practices.CompositeUI.SmartParts;
using Microsoft.Practices.ObjectBuilder;

namespace LorreNor.Uc.Infrastructure.Layout.Find
{
    /// <summary>
    /// Панель поиска: строка поиска с выбором источника и кнопкой "Найти далее". Поиск по
    /// источникам всех подсистем выполняет ISearchInternalService.
    /// </summary>
    [SmartPart]
    public partial class FindView : UserControl
    {
        private FindViewPresenter presenter;

        public FindView()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Презентер создаётся ObjectBuilder при построении представления.
        /// </summary>
        [CreateNew]
        public FindViewPresenter Presenter
        {
            set
            {
                presenter = value;
                presenter.View = this;
                iconBox.Image = presenter.GetResource("find16") as Image;
            }
        }

        /// <summary>
        /// Вызывается ObjectBuilder при построении представления: передаёт сервис поиска полю поиска.
        /// </summary>
        [InjectionMethod]
        public void Initialize(ISearchInternalService searchService)
        {
            findReplaceControl.Initialize(searchService);
        }

        /// <summary>
        /// Переводит фокус в строку поиска.
        /// </summary>
        public void ActivateFindTextField()
        {
            findReplaceControl.ActivatedFindTextField();
        }
    }
}
