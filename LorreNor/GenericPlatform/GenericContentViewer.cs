using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using System.Windows.Forms.Integration;
using System.Windows.Threading;
using LorreNor.Shared;
using LorreNor.Uc.Infrastructure.Interface.Contexts;
using LorreNor.Uc.Infrastructure.Interface.Services;
using Microsoft.Practices.CompositeUI;
using JetBrains.Annotations;

namespace LorreNor.GenericPlatform
{
    /// <summary>
    /// Класс для отображения произвольного контента в смарт-парте. Не предназначен для наследования.
    /// </summary>
    public class GenericContentViewer : UserControl
    {
        /// <summary>
        /// Ссылка на сервис-локатор.
        /// </summary>
        private readonly IReadOnlyServiceCollection services;

        /// <summary>
        /// Ссылка на ContentControl для отображения произвольного контента. 
        /// </summary>
        private readonly GenericContentControl genericContentControl;

        /// <summary>
        /// Представленческий контекст смарт-парта.
        /// </summary>
        private readonly PresentationContext presentationContext;

        /// <summary>
        /// Создать смарт-парт, отображающий произвольный контент. Для отображения требуется вызвать метод GenericContentViewer.SetContent. 
        /// </summary>
        /// <param name="services">Сервис-локатор.</param>
        /// <param name="controllerNames">Имена контроллеров генериков.</param>
        [Obsolete("Данный метод устарел. Используйте конструктор с набором метаданных.")]
        public GenericContentViewer([NotNull] IReadOnlyServiceCollection services, [NotNull] String[] controllerNames)
        {
            // services must be set before CreateGenericContentControl, which passes this.services
            // into GenericContentOwnerContext. InitializeComponent must run first because it
            // creates gccElementHost.
            this.services = services;
            InitializeComponent();
            this.gccElementHost.Child = this.genericContentControl = this.CreateGenericContentControl(controllerNames);
            // Each viewer gets its own feature context and presentation context, each with a new
            // GUID.
            var featureContext = new FeatureContextBase(Guid.NewGuid());
            this.presentationContext = new PresentationContext(Guid.NewGuid(), null, featureContext);
        }


        /// <summary>
        /// Создать смарт-парт, отображающий произвольный контент. Для отображения требуется вызвать метод GenericContentViewer.SetContent. 
        /// </summary>
        /// <param name="services">Сервис-локатор.</param>
        /// <param name="metadatas">Наборы метаданных контроллеров генериков.</param>
        public GenericContentViewer([NotNull] IReadOnlyServiceCollection services, [NotNull] IGenericContentControllerMetadata[] metadatas)
        {
            // The order matters for the same reason as in the constructor above: services first,
            // then InitializeComponent, then the content control.
            this.services = services;
            InitializeComponent();
            this.gccElementHost.Child = this.genericContentControl = this.CreateGenericContentControl(metadatas);
            var featureContext = new FeatureContextBase(Guid.NewGuid());
            this.presentationContext = new PresentationContext(Guid.NewGuid(), null, featureContext);
        }

        /// <summary>
        /// Создать смарт-парт с контроллерами генериков, отображающий произвольный контент. Для отображения требуется вызвать метод GenericContentViewer.SetContent.
        /// </summary>
        /// <param name="services">Сервис-локатор.</param>
        /// <param name="controllerNames">Имена контроллеров генериков.</param>
        [Obsolete("Данный метод устарел. Используйте конструктор с набором метаданных.")]
        public static GenericContentViewer CreateViewer([NotNull] IReadOnlyServiceCollection services, [NotNull] params String[] controllerNames)
        {
            // A new GUID gives each call a distinct smart part id.
            var id = Guid.NewGuid().ToString();
            var workItem = services.Get<WorkItem>();
            var windowsManager = services.Get<IWindowsManagerService>();
            // The argument array selects the constructor, so services plus a string array chooses
            // the controller-names constructor.
            return windowsManager.AddNewSmartPart<GenericContentViewer>(workItem, id, new Object[] { services, controllerNames});
        }

        /// <summary>
        /// Создать смарт-парт с контроллерами генериков, отображающий произвольный контент. Для отображения требуется вызвать метод GenericContentViewer.SetContent.
        /// </summary>
        /// <param name="services">Сервис-локатор.</param>
        /// <param name="metadatas">Наборы метаданных контроллеров генериков.</param>
        public static GenericContentViewer CreateViewer([NotNull] IReadOnlyServiceCollection services, [NotNull] params IGenericContentControllerMetadata[] metadatas)
        {
            var id = Guid.NewGuid().ToString();
            var workItem = services.Get<WorkItem>();
            var windowsManager = services.Get<IWindowsManagerService>();
            // services plus a metadata array chooses the metadata constructor.
            return windowsManager.AddNewSmartPart<GenericContentViewer>(workItem, id, new Object[] { services, metadatas });
        }

        /// <summary>
        /// Отобразить окно смарт-парта.
        /// </summary>
        /// <param name="title">Заголовек окна смарт-парта.</param>
        /// <param name="description">Краткое описание окна смарт-парта.</param>
        /// <returns>Контекст отображенного окна.</returns>
        public IUcWindowInfo ShowViewer([NotNull] String title, [NotNull] String description)
        {
            // Title and description are written to this viewer's single presentation context, so a
            // later call overwrites them.
            this.presentationContext.WindowTitle = title;
            this.presentationContext.WindowDescription = description;
            var wmgs = services.Get<IWindowsManagerService>();
            var workItem = services.Get<WorkItem>();
            return wmgs.Show(presentationContext, workItem, this);
        }

        /// <summary>
        /// Установить визуальный контент для отображения в окне смарт-парта. Содержимое, созданное ложжно быть удалено сразу после вызова данного метода при условии,
        /// что в новом содержимом не используются компоненты из Старого.
        /// </summary>
        public void SetContent(object content)
        {
            // Invoke runs the assignment on the dispatcher thread of the WPF control, so
            // SetContent may be called from any thread. The caller blocks until the assignment is
            // done.
            genericContentControl.Dispatcher.Invoke(() =>
            {
                try
                {
                    // An exception from the setter is swallowed, so the caller gets no sign that
                    // the content was rejected.
                    genericContentControl.GenericContent = content;
                }
                catch { }
            }, DispatcherPriority.DataBind);
        }

        /// <summary>
        /// Создать ContentControl(GenericContentControl) с подключенными контроллерами генериков.
        /// </summary>
        [Obsolete("Данный метод устарел.")]
        private GenericContentControl CreateGenericContentControl([NotNull] String[] controllerNames)
        {
            // Both overloads name the content control context "GenericContentViewer".
            var contentControlContext = new GenericContentControlContext("GenericContentViewer");
            var gcc = new GenericContentControl
                {
                    BorderThickness = new System.Windows.Thickness(1),
                    OwnerContext = new GenericContentOwnerContext(services, contentControlContext, controllerNames)
                };
            return gcc;
        }

        private GenericContentControl CreateGenericContentControl([NotNull] IGenericContentControllerMetadata[] metadatas)
        {
            var contentControlContext = new GenericContentControlContext("GenericContentViewer");
            var gcc = new GenericContentControl
            {
                BorderThickness = new System.Windows.Thickness(1),
                OwnerContext = new GenericContentOwnerContext(services, contentControlContext, metadatas)
            };
            return gcc;
        }

        #region Windows Form designer code

        /// <summary>
        ///  Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            // gccElementHost is in Controls, so base.Dispose disposes it together with the other
            // child controls.
            if (disposing && (this.components != null))
            { 
                this.components.Dispose(); 
            }
            base.Dispose(disposing);
        }

        /// <summary>
        ///  Required method for Designer support - do not modify
        ///  the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.gccElementHost = new ElementHost();
            this.SuspendLayout();
            this.gccElementHost.Anchor = ((AnchorStyles.Top | AnchorStyles.Bottom) | AnchorStyles.Left) | AnchorStyles.Right;
            this.gccElementHost.Location = new Point(4, 4);
            this.gccElementHost.Name = "gccElementHost";
            this.gccElementHost.Size = new Size(312, 227);
            this.gccElementHost.TabIndex = 0;
            this.gccElementHost.Text = "gccElementHost";
            this.gccElementHost.Child = null;
            this.AutoScaleDimensions = new SizeF(6F, 13F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.Controls.Add(gccElementHost);
            this.Name = "GenericContentViewer";
            this.Size = new Size(319, 234);
            this.ResumeLayout(false);
        }
        #endregion


        #region Fields

        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Created in InitializeComponent. It hosts the WPF GenericContentControl inside this
        /// Windows Forms control.
        /// </summary>
        private ElementHost gccElementHost;
        #endregion

    }
}
