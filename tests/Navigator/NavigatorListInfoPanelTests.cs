/*
 * Checks NavigatorListInfoPanel while a claims principal carrying a SID is set on the thread.
 * Given two list templates and three lists, the panel is expected to build one tab per template,
 * titled with its list count, and to select the first template. It shows only that template's
 * lists as named controls, and their order flips when they are sorted. The previous principal is
 * restored in finally so later tests on the thread keep their own.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Security.Claims;
using System.Threading;
using LanneTra.Security.Authentication;
using System.Windows.Forms;
using Infragistics.Win.UltraWinTabControl;
using LorreNor.Navigator;
using Xunit;

namespace Tests.Navigator
{
    public class NavigatorListInfoPanelTests
    {
        /// <summary>
        /// Walks the tree depth-first in pre-order, yielding each child before its own descendants.
        /// The returned order therefore follows Controls order at every level, and the name-order
        /// asserts below rely on that.
        /// </summary>
        private static IEnumerable<Control> All(Control root)
            => root.Controls.Cast<Control>().SelectMany(c => new[] { c }.Concat(All(c)));

        [Fact]
        public void PanelShowsATabPerListTemplateWithItsCountAndTheFirstTemplatesListsByName()
        {
            var clients = new NavigatorListTemplateInfo(new Uri("logicalCatalog://Lists/Clients"), "Клиенты", "Списки клиентов");
            var orders = new NavigatorListTemplateInfo(new Uri("logicalCatalog://Lists/Orders"), "Заказы", "Списки заказов");
            var lists = new NavigatorListInfoCollection
            {
                new NavigatorListInfo(clients, "Бета", "user"),
                new NavigatorListInfo(orders, "Гамма", "user"),
                new NavigatorListInfo(clients, "Альфа", "user"),
            };
            // The panel works on behalf of the signed-in user (its SID claim).
            var previous = Thread.CurrentPrincipal;
            Thread.CurrentPrincipal = new ClaimsPrincipal(new ClaimsIdentity(new[] { new Claim(AcpUserClaims.EsaipUserSid, "S-1-5-21-1") }, "Test"));
            try
            {
            using (var panel = new NavigatorListInfoPanel())
            {
                panel.PopulateListInfo(new[] { clients, orders }, lists);

                UltraTabControl tabs = All(panel).OfType<UltraTabControl>().Single();
                // Counts come from the collection: Клиенты owns Бета and Альфа (2) and Заказы owns
                // Гамма (1). The tab order matches the order of the template array passed in.
                Assert.Equal(new[] { "Клиенты (2)", "Заказы (1)" }, tabs.Tabs.Cast<UltraTab>().Select(t => t.Text));
                Assert.Same(clients, panel.CurrentTemplateInfo);

                // Docked to the top, the last control added is the uppermost one: shown Альфа, Бета.
                string[] shown = All(panel).Where(c => c.Name == "Альфа" || c.Name == "Бета" || c.Name == "Гамма").Select(c => c.Name).ToArray();
                // Гамма belongs to the unselected Заказы template and is filtered for but not
                // found, so only the current template's lists exist as controls.
                Assert.Equal(new[] { "Бета", "Альфа" }, shown);

                panel.SortCollection(ListInfoSortKeys.NameDescending);
                shown = All(panel).Where(c => c.Name == "Альфа" || c.Name == "Бета").Select(c => c.Name).ToArray();
                Assert.Equal(new[] { "Альфа", "Бета" }, shown);
            }
            }
            finally
            {
                Thread.CurrentPrincipal = previous;
            }
        }
    }
}
