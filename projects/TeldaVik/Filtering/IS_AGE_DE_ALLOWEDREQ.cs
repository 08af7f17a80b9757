/*
 * A plain request record with public fields for host, path, age and age header and meta flags; two
 * flags start false.
 */
namespace TeldaVik.Filtering
{
  using System;

  public class IS_AGE_DE_ALLOWEDREQ
  {
    public string sHost;
    public string sPath;
    public int iAge;
    public bool fAgeDeHasHeader;
    public bool fAgeDeHasMeta;
    
        public Boolean fRTA = false;
        public Boolean bHasContentAttached = false;
        public _content_encoding content_encoding;

	}
}
