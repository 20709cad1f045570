/*
 * An empty class whose only member is a constructor that does nothing.
 */
namespace NorlaLio
{
    public  class DepService
    {
        public DepService(){
        }
    }
}
