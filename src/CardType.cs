/// <summary>
/// The phone cards, card issuers and banks whose logos the payment screens show.
/// </summary>
public enum CardType
{
	Viettel,
	Mobifone,
	Vinaphone,
	Bit,
	Gate,
	Vcoin,
	Vietcombank,
	Vietinbank,
	Techcombank,
	DongABank,
	BIDV,
	Agribank
}
