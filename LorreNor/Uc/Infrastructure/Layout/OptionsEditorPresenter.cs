/*
 * Serves option data and subsystem descriptions to the options editor view and passes its save,
 * load and refresh requests on. Every data member asks the options service on each call rather
 * than keeping its own copy, so the view always sees what the service holds at that moment.
 */
using System.Collections.Generic;
using LorreNor.Uc.Infrastructure.Interface;
using LorreNor.Uc.Infrastructure.Interface.Contexts;
using Microsoft.Practices.ObjectBuilder;
using System.Windows.Forms;
using LorreNor.Uc.Infrastructure.Interface.Services;

namespace LorreNor.Uc.Infrastructure.Layout
{
    internal class OptionsEditorPresenter : Presenter<OptionsEditorLayout>
    {
        private readonly IUcOptionsInternalService optionsService;
        private readonly ISubsystemManagerService subsystemManagerService;

        /// <summary>
        /// ObjectBuilder builds the presenter through this constructor and supplies both services.
        /// </summary>
        [InjectionConstructor]

        public OptionsEditorPresenter(
            IUcOptionsInternalService optionsService,
            ISubsystemManagerService subsystemManagerService
            )
        {
            this.optionsService = optionsService;
            this.subsystemManagerService = subsystemManagerService;
        }

        #region Данные для отображения

        /// <summary>Коллекция опций</summary>
        public IEnumerable<OptionsDataContextBase> OptionsCollections
        {
            get
            {
                // Called afresh on every read, so options changed or reloaded in the service show
                // up without resetting the presenter.
                return optionsService.GetAll();
            }
        }

        /// <summary>Коллекция описаний подсистем</summary>
        public IEnumerable<SubsystemInstanceInfoContext> SubsystemInfoCollection
        {
            get
            {
                return optionsService.SubsystemInfoContexts;
            }
        }

        /// <summary>Возвращает коллекцию опций для определенной подсистемы</summary>
        public IEnumerable<OptionsDataContextBase> SubsystemOptions(SubsystemInstanceInfoContext subsystemId)
        {
            // Returns only the options belonging to the given subsystem.
            return optionsService.GetAll(subsystemId);
        }


        internal string GetSubsystemUfname( SubsystemInstanceInfoContext subsystemId )
        {
            return optionsService.GetSubsystemSpecialUfName( subsystemId );
        }

        #endregion

        #region Свойства

        /// <summary>Контекст представления для сохранения расположения колонок, сортировки и т.п.</summary>
        public PresentationContext Context { get; set; }

        #endregion

        #region Действия

        internal void UpdateOptionsCollection()
        {
            // Only asks the view to redraw; it does not reload anything from the service, which is
            // what Read does.
            View.RefreshData();
        }

        /// <summary>Сохраняет все опции</summary>
        public void Save()
        {
            optionsService.Save();
        }

        /// <summary>Загружает все опции</summary>
        public void Read()
        {
            // Replaces the service's option values with the stored ones; call
            // UpdateOptionsCollection afterwards so the view shows them.
            optionsService.Read();
        }

        #endregion

    }
}
