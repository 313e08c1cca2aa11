/*
 * Generic filter with a type, a title, a value of type T and a separate selected value.
 */
namespace BranoTor.Models.Data
{
    public class Filter<T> : BaseDataModel
    {
        private string type;
        public string Type
        {
            get => type;
            set => SetProperty(ref type, value, DataModelParams.Type);
        }

        private string title;
        public string Title
		{
			get => title;
			set => SetProperty( ref title, value, DataModelParams.Title );
		}

		private T value;
		public T Value
		{
			get => value;
			// this.value is needed because the setter's implicit value parameter shadows the field
			// of the same name.
			set => SetProperty( ref this.value, value, DataModelParams.Value);
		}

		private T selectedValue;
		public T SelectedValue
		{
			get => selectedValue;
			set => SetProperty( ref selectedValue, value, DataModelParams.SelectedValue );
		}
	}
}
