using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using CoreServices.VMs;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Quality.Views
{
    /// <summary>
    /// A code, member or group list: the chosen names, and a button for each choice the field's
    /// dependencies allow; a tap chooses it (or drops it) and tells the dependent fields.
    /// </summary>
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ListFieldView : ContentView
    {
        private ListComponentVM _field;
        private string _value;

        public ListFieldView()
        {
            InitializeComponent();
        }

        protected override void OnBindingContextChanged()
        {
            base.OnBindingContextChanged();
            _field = BindingContext as ListComponentVM;
            _field?.SetupDelegates(() => _value, value =>
            {
                _value = value;
                Draw();
                return Task.CompletedTask;
            }, Draw);
            Draw();
        }

        private List<string> ChosenIds() => _field.GetValue()?.Where(choice => choice.Choose).Select(choice => choice.Id).ToList() ?? new List<string>();

        private void Draw()
        {
            Options.Children.Clear();
            if (_field == null)
            {
                return;
            }

            Chosen.Text = _field.GenerateShortDisplayString();
            if (_field.ReadOnly)
            {
                return;
            }

            var chosen = ChosenIds();
            foreach (var (name, id) in _field.GetFilteredValues())
            {
                Options.Children.Add(new Button
                {
                    Text = (chosen.Contains(id) ? "✓ " : "") + name,
                    AutomationId = _field.FieldIdentification + " " + name,
                    Command = new Command(async () => await ChooseAsync(id))
                });
            }
        }

        private async Task ChooseAsync(string id)
        {
            var chosen = ChosenIds();
            var ids = chosen.Contains(id) ? chosen.Where(other => other != id).ToList()
                : _field.ComposeMultiple ? chosen.Append(id).ToList() : new List<string> { id };
            await _field.SetValueWithIdList(ids);
            await _field.NotifyFieldChanged(_value);
        }
    }
}
