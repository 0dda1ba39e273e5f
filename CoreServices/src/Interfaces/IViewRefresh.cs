/*
 * Refreshes list entries by int id and holds the DocumentsController that UpdateController sets
 * and GetController returns.
 */
using CoreServices.Controllers;
using System.Collections.Generic;
using System.Threading.Tasks;


namespace CoreServices.Interfaces
{
    public interface IViewRefresh
    {
        Task UpdateList(List<int> ids);

        void UpdateController(DocumentsController controller);

        DocumentsController GetController();
    }
}
