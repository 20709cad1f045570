/*
 * Describes one sort key applied to a query: either a property name with an optional alias, or a
 * Projections object, together with its direction.
 */
namespace Obdalin.CYTELIO.DAL
{

    /// <summary>
    /// Final sorting prior to executing the query
    /// </summary>
	public class OrderBy
	{
		public OrderBy()
        {
        }
		public OrderBy(string propertyName, bool ascending)
		{
			this.PropertyName = propertyName;
			this.Ascending = ascending;
		}
		public OrderBy(Projections projections, bool ascending)
		{
            this.Projections = projections;
            this.Ascending = ascending;
		}
		
		public OrderBy(string propertyName, string alias, bool ascending)
			: this(propertyName, ascending)
		{
			this.Alias = alias;
		}
		public string PropertyName { get; set; }
		public string Alias { get; set; }
		public Projections Projections { get; set; }

		/// <summary>
		/// Starts true, so an OrderBy built with the parameterless constructor sorts ascending
		/// until Ascending is set.
		/// </summary>
		private bool _ascending = true;
		public bool Ascending
		{
			get { return _ascending; }
			set { _ascending = value; }
		}
	}
}
