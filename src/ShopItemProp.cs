/// <summary>
/// Plain data for one shop entry; setters store values as given.
/// </summary>
public class ShopItemProp  {
	
	private int id;
	
	public int Id
	{
		get
		{
			return id;
		}
		set
		{
			id = value;
		}
	}

	private string itemName;
	//名称
	public string ItemName
	{
		get
		{
			return itemName;
		}
		set
		{
			itemName = value;
		}
	}
	
	
	//价格
	private float itemPrice;
	
	public float ItemPrice
	{
		get
		{
			return itemPrice;
		}
		set
		{
			itemPrice = value;
		}
	}
	
	//付费类型 	1表示人民币	2表示美元
	private int priceType;
	
	public int PriceType
	{
		get
		{
			return priceType;
		}
		set
		{
			priceType = value;
		}
	}
	
	private string itemId;
	public string ItemId
	{
		get
		{
			return itemId;
		}
		set
		{
			itemId = value;
		}
	}
	
	private PurchaseItemType itemType;
	
	public PurchaseItemType ItemType
	{
		get
		{
			return itemType;
		}
		set
		{
			itemType = value;
		}
		
	}
	
	//商品数量
	private int itemCount;
	
	/// <summary>
	/// Nothing here rejects a zero or negative count.
	/// </summary>
	public int ItemCount
	{
		get
		{
			return itemCount;
		}
		set
		{
			itemCount = value;
		}
	}
}
