namespace WindowsFormsApplication1
{
  /// <summary>An accounting database the API keeps in its list (CObdalinAPI.m_DB); nothing reads it.</summary>
  internal class DB
  {
  }
}
