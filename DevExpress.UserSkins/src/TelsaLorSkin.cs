namespace DevExpress.UserSkins {
    public class TelsaLorSkin {
        public TelsaLorSkin() {
        }
        public string[] SkinInfo1 {
            get { return new string[] { "TelsaLorSkin", "telsalorskin." }; }
        }
    }
}
