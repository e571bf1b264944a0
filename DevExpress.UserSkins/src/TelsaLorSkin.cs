/*
 * Returns a fixed two-string skin description, freshly allocated on every read.
 */
namespace DevExpress.UserSkins {
    public class TelsaLorSkin {
        public TelsaLorSkin() {
        }
        public string[] SkinInfo {
            get { return new string[] { "TelsaLorSkin", "telsalorskin." }; }
        }
    }
}
