/*
 * Static catalogue of nine shop packages: five weapon sets followed by four coin and item combos.
 * Their order gives the packageID used by ShopItemPackageController, where indexes 5 to 8 are the
 * combos. Each entry names a resource: its sprite is loaded from "img_" plus that name and its
 * ShopPackageInterface object from "script_" plus that name, each on first access and then kept.
 * Titles are built from GameLanguage when the class is first used and keep that language
 * afterwards, while descriptions are fixed English text.
 */
using UnityEngine;

public static class ShopItemPackagesPref
{
	public class ItemPackageInfo 
	{
        public string resourceName;
		public string title;
		public string description;
		/// <summary>
		/// String IDs for the sale popup, one per item in the package.
		/// </summary>
		public string[] salePopupItems;

		private Sprite _image;
		private ShopPackageInterface _script;

		public Sprite image{
			get{
				// A missing resource leaves the field null, so the load is tried again on every
				// access.
				if (this._image == null){
					this._image = Resources.Load<Sprite>("img_" + resourceName);
				}
				return this._image;
			}
		}

		public ShopPackageInterface script
		{
			get{
				if ( this._script == null){
					// Resources.Load works only with UnityEngine.Object types, so
					// ShopPackageInterface is one. The loaded object answers availability, sale
					// percent and price, and performs the purchase.
					this._script = Resources.Load<ShopPackageInterface>("script_" + resourceName);
				}
				return this._script;
			}
		}
    }

	/// <summary>
	/// Array order is fixed: changing it changes which package each packageID shows and which ones
	/// get ad timers.
	/// </summary>
	public static ItemPackageInfo[] packages  = new ItemPackageInfo[]
    {
        new ItemPackageInfo()
		{
            resourceName            = "Pakage_TenisSpearKnife",
            title                   = GameLanguage.getText("PackageWeapon") +" 1",
            description             = "Weapons: Tenis + Spear + Knife",
            salePopupItems          = new string[]{"PackWeaponTenis", "PackWeaponSpear", "PackWeaponKnife"}
        },
        new ItemPackageInfo()
		{
            resourceName            = "Pakage_AxeGrenadeMagicCard",
            title                   = GameLanguage.getText("PackageWeapon") +" 2",
            description             = "Weapons: Axe + Grenade + Magic Card",
            salePopupItems          = new string[]{"PackWeaponAxe", "PackWeaponGrenade", "PackWeaponMagicCard"}
        },
        new ItemPackageInfo()
		{
            resourceName            = "Pakage_BottleShovelBrick",
            title                   = GameLanguage.getText("PackageWeapon") +" 3",
            description             = "Weapons: Bottle + Shovel + Brick",
            salePopupItems          = new string[]{"PackWeaponBottle", "PackWeaponShovel", "PackWeaponBrick"}
        },
        new ItemPackageInfo()
		{
            resourceName            = "Pakage_BrickShovelAxe",
            title                   = GameLanguage.getText("PackageWeapon") +" 4",
            description             = "Weapons: Brick + Shovel + Axe",
            salePopupItems          = new string[]{"PackWeaponBrick", "PackWeaponShovel", "PackWeaponAxe"}
        },
        new ItemPackageInfo()
		{
            resourceName            = "Pakage_TenisBottleMagicCard",
            title                   = GameLanguage.getText("PackageWeapon") +" 5",
            description             = "Weapons: Tenis + Bottle + Magic Card",
            salePopupItems          = new string[]{"PackWeaponTenis", "PackWeaponBottle", "PackWeaponMagicCard"}
        },
        new ItemPackageInfo()
		{
            resourceName            = "Pakage_4kCoin10Health15SuperDamage",
            title                   = GameLanguage.getText("PackageItemAndCoin") +" 1",
            description             = "Combo: 4000 Coins + 10 Health item + 15 Superdamage item",
            salePopupItems          = new string[]{"Pack10HealthItem", "PackCoinItem", "Pack15HealthItem"}
        },
        new ItemPackageInfo()
		{
            resourceName            = "Pakage_4kCoin15SuperDamage15Shield",
            title                   = GameLanguage.getText("PackageItemAndCoin") +" 2",
            description             = "Combo: 4000 Coins + 15 Superdamage item + 15 Shield",
            salePopupItems          =  new string[]{"Pack15SuperDamageItem", "PackCoinItem", "Pack15ShieldItem"}
        },
        new ItemPackageInfo()
		{
            resourceName            = "Pakage_4kCoin15Shield15Freeze",
            title                   = GameLanguage.getText("PackageItemAndCoin") +" 3",
            description             = "Combo: 4000 Coins + 15 Shield item + 15 Freeze item",
            salePopupItems          =  new string[]{"Pack15ShieldItem", "PackCoinItem", "Pack15FreezeItem"}
        },
        new ItemPackageInfo()
		{
            resourceName            = "Pakage_15Health15SuperDamage15Shield15Freeze",
            title                   = GameLanguage.getText("PackageItemAndCoin") +" 4",
            description             = "Combo: 15 x All Item",
            salePopupItems          = new string[]{"Pack15HealthItem", "Pack15SuperDamageItem", "Pack15ShieldItem", "Pack15FreezeItem"}
        }
    };
}
