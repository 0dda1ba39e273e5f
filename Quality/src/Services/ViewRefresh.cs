using System.Collections.Generic;
using System.Threading.Tasks;
using CoreServices;
using CoreServices.Controllers;
using CoreServices.Interfaces;

namespace Quality.Services
{
    /// <summary>
    /// Keeps the documents list's controller and tells the list which rows to reload
    /// (IoCMessageCodes.ReloadDocumentsList with the ids).
    /// </summary>
    public class ViewRefresh : IViewRefresh
    {
        private readonly IMessageService _messageService;
        private DocumentsController _controller;

        public ViewRefresh(IMessageService messageService)
        {
            _messageService = messageService;
        }

        public Task UpdateList(List<int> ids)
        {
            _messageService.Send(IoCMessageCodes.ReloadDocumentsList, ids);
            return Task.CompletedTask;
        }

        public void UpdateController(DocumentsController controller)
        {
            _controller = controller;
        }

        public DocumentsController GetController()
        {
            return _controller;
        }
    }
}
