/*
 * Pairs a SQL field alias with the class property it feeds and keeps the SQL projection text. It
 * can also flag an entry with IsAllProjection instead.
 */
namespace Obdalin.CYTELIO.DAL
{
    /// <summary>
    /// Correspondences between the SQL field name (alias) and the ProjectionName (class attribute)
    /// </summary>
	internal class ProjectionAlias
	{
		public ProjectionAlias(string projectionName, string projectionAlias, string originalAlias, string sqlProjection)
		{
			this.ProjectionName = projectionName;
			this.Alias = projectionAlias;
			this.OriginalAlias = originalAlias;
			this.SqlProjection = sqlProjection;
		}
		/// <summary>
		/// Only IsAllProjection and Alias are set here; ProjectionName and SqlProjection stay null.
		/// </summary>
		public ProjectionAlias(bool isAllProjection, string projectionAlias, string originalAlias)
		{
			this.IsAllProjection = isAllProjection;
			this.Alias = projectionAlias;
		}
		public string SqlProjection { get; set; }
		public string ProjectionName { get; set; }
		public string Alias { get; set; }
		public string OriginalAlias { get; set; }
		public bool IsAllProjection { get; set; }

	}
}
