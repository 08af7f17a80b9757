/*
 * An empty class with only a parameterless constructor that does nothing.
 */
namespace TeldaVik.Filtering
{
  public class Service
  {
        public Service()
        { 
               
        }
  }
}
