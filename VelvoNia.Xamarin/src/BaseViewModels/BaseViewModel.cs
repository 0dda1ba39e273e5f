using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;
using VelvoNia.Xamarin.Attributes;

namespace VelvoNia.Xamarin.BaseViewModels
{
    /// <summary>
    /// Keeps property values in a store and raises PropertyChanged for a property and for every
    /// property marked as depending on it.
    /// </summary>
    public class BaseViewModel : INotifyPropertyChanged
    {
        private static readonly ConcurrentDictionary<Type, ILookup<string, string>> DependentsByType =
            new ConcurrentDictionary<Type, ILookup<string, string>>();

        private readonly Dictionary<string, object> _values = new Dictionary<string, object>();

        public event PropertyChangedEventHandler PropertyChanged;

        protected T GetValue<T>([CallerMemberName] string propertyName = null)
        {
            return _values.TryGetValue(propertyName, out var value) ? (T)value : default(T);
        }

        protected void SetValue<T>(T value, [CallerMemberName] string propertyName = null)
        {
            if (_values.TryGetValue(propertyName, out var current) && Equals(current, value))
            {
                return;
            }

            _values[propertyName] = value;
            OnPropertyChanged(propertyName);
        }

        protected virtual void OnPropertyChanged([CallerMemberName] string propertyName = null)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));

            foreach (var dependent in DependentsByType.GetOrAdd(GetType(), FindDependents)[propertyName])
            {
                OnPropertyChanged(dependent);
            }
        }

        private static ILookup<string, string> FindDependents(Type type)
        {
            return type.GetProperties(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)
                .SelectMany(property => property.GetCustomAttributes<DependsOnAttribute>(true)
                    .SelectMany(attribute => attribute.SourceProperties)
                    .Select(source => (Source: source, Dependent: property.Name)))
                .ToLookup(pair => pair.Source, pair => pair.Dependent);
        }
    }
}
