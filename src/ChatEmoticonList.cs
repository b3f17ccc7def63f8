/*
 * Maps chat emoticon keys to sprites loaded from Resources. The table of ten entries is built on
 * the first read of emos and reused after that. getEmoticon does an exact, case-sensitive key
 * match and returns null when no key matches.
 */
using System;
using UnityEngine;

public static class ChatEmoticonList {
    public class Emo {
        public string key;
        public string resource;
        public Sprite getImage() {
            // Loads from Resources on every call, so callers that need the sprite often should
            // keep it; the result is null if nothing exists at that path.
            return Resources.Load<Sprite>(resource);
        }
    }

    private static Emo[] _emos;
    public static Emo[] emos {
        get {
            if (_emos == null) {
                _emos = new[] {
                    new Emo {key = "::emo1::", resource = "camxuc 1"},
                    new Emo {key = "::emo2::", resource = "camxuc 2"},
                    new Emo {key = "::emo3::", resource = "camxuc 3"},
                    new Emo {key = "::emo4::", resource = "camxuc 4"},
                    new Emo {key = "::emo5::", resource = "camxuc 5"},
                    new Emo {key = "::emo6::", resource = "camxuc 6"},
                    new Emo {key = "::emo7::", resource = "camxuc 7"},
                    new Emo {key = "::emo8::", resource = "camxuc 8"},
                    new Emo {key = "::emo9::", resource = "camxuc 9"},
                    new Emo {key = "::emo10::", resource = "camxuc 10"},
                };
            }
            return _emos;
        }
    }

    public static Emo getEmoticon(string key) {
        return Array.Find(emos, emo => emo.key.Equals(key));
    }
}
