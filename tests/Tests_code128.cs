using telsadex.outils.barcode128;
using Xunit;

namespace telsadex.Tests
{
    public class Tests_code128
    {
        // départ B (Ì), données, clé (104 + 1×55 + 2×73 + ... + 9×65) mod 103 = 88 (x), arrêt (Î)
        [Fact]
        public void Encode_ajoute_depart_cle_modulo_103_et_arret()
        {
            Assert.Equal("ÌWikipediaxÎ", new Code128().Encode("Wikipedia"));
        }
    }
}
