/*
 * Fills a fixed set of UI Text labels with Portuguese or English strings, chosen once from the
 * device's system language, and gives other code a few short localized strings on request. init
 * picks the language, calls one of two setter methods that write every label, then copies the hand
 * names into the prize table. Until init runs, lang is 0, so the getters return English. The
 * dbByColor flag only chooses which double-up rule text the help page shows.
 */
using UnityEngine;
using UnityEngine.UI;

public class Language : MonoBehaviour {
	
	public Text txtCredit;
	public Text txtBet;
	public Text txtBtPlay;
	public Text txtBtCredit;
	public Text txtBtHelp;
	
	public Text txtTitCredit;
	public Text txtCurrCredit;
	public Text txtCreditText;
	public Text txtBtBack;
	public Text txtBtPay;

	public Text txtBtDouble;
	public Text txtBtPlay2;
	public Text txtBtBet;
	
	public Text txtLabelVideo;
	public Text txtBtVideo;
	/// <summary>
	/// Both setters write indices 0 to 4, so this array needs at least five elements.
	/// </summary>
	public Text[] txtBuyButtons;
	
	public Text txtTitHelp;
	public Text txtTitHelp2;
	/// <summary>
	/// Both setters write indices 0 to 4, so this array needs at least five elements.
	/// </summary>
	public Text[] txtHelp;
	public Text txtPg;
	/// <summary>
	/// txtHelpT1, txtHelpT2 and txtPrize are indexed 0 to 9 by the setters and by init, so each
	/// needs at least ten elements.
	/// </summary>
	public Text[] txtHelpT1;
	public Text[] txtHelpT2;
	public Text[] txtPrize;
	
	public Text txtDbTitle;
		
	/// <summary>
	/// 1 means Portuguese and 0 means anything else; it is only set in init.
	/// </summary>
	private int lang;
	
	void Start () {
	}
	
	/// <summary>
	/// Order matters: the setter must run first, because the loop below reads the hand names the
	/// setter has just written.
	/// </summary>
	public void init(bool dbByColor){
		if(Application.systemLanguage == SystemLanguage.Portuguese)
			lang = 1;
		else
			lang = 0;


		if(lang==1){
			setPTBR(dbByColor);
		} else {
			setEN(dbByColor);
		}
		
		
		// Each name is copied to txtPrize before the colon is added, so for example txtPrize gets
		// "FLUSH" while the help label shows "FLUSH:". Slot 9 is empty and gets no colon. The
		// setters rewrite these labels, so a second init call does not add a second colon.
		for(int i=0;i<10;i++){
			txtPrize[i].text = txtHelpT1[i].text;
			if(txtHelpT1[i].text.Length>0)
				txtHelpT1[i].text+=":";
		}
		
	}
	
	/// <summary>
	/// Returns 0 or 1, matching the strings the getters below return.
	/// </summary>
	public int getLanguage(){
		return lang;
	}
	
	/// <summary>
	/// Writes every label in Portuguese; setEN writes the same labels in the same layout, so a new
	/// label has to be added to both.
	/// </summary>
	void setPTBR(bool dbByColor){
		
		txtCredit.text = "CREDITO";
		txtBet.text = "APOSTA";
		txtBtPlay.text = "JOGAR";
		txtBtCredit.text = "MAIS CRÉDITOS";
		txtBtHelp.text = "COMO JOGAR";
		
		txtTitCredit.text = "MAIS CRÉDITOS";
		txtCurrCredit.text = "Seus créditos atuais são:";
		txtCreditText.text = "Você pode resgatar novos créditos a cada 12 horas se seu crédito for inferior ou igual a 20,00";
		txtLabelVideo.text = "Você pode assistir á um vídeo para ganhar mais 50.00 créditos";
		
		txtBtVideo.text = "ASSISTA UM VÍDEO";
		
		txtBuyButtons[0].text = "COMPRAR 50.00 créditos";
		txtBuyButtons[1].text = "COMPRAR 100.00 créditos";
		txtBuyButtons[2].text = "COMPRAR 200.00 créditos";
		txtBuyButtons[3].text = "COMPRAR 500.00 créditos";
		txtBuyButtons[4].text = "COMPRAR 1000.00 créditos";
		
		txtBtBack.text = "VOLTAR";
		txtBtPay.text = "PAGA";
		
		txtBtDouble.text = "DOBRA";
		txtBtPlay2.text = "JOGAR";
		txtBtBet.text = "APOSTA";
		
		
		txtTitHelp.text = "INSTRUÇÕES";
		
		txtHelp[0].text = "POQUER É UM JOGO DE HABILIDADES. VEJA ABAIXO AS\nREGRAS DE COMO JOGAR:";
		txtHelp[1].text = "VOCÊ PODE ESCOLHER SUA APOSTA DE 0.10 ATÉ 1,00 POR MÃO.\nA CADA MÃO VOCÊ RECEBERÁ 5 CARTAS E PODERÁ FAZER UMA\nTROCA DE CARTAS ESCOLHENDO QUAIS MANTER E QUAIS TROCAR.";
		txtHelp[2].text = "VEJA NA PRÓXIMA PÁGINA QUAIS PRÊMIOS SÃO FEITOS\nCOM CADA MÃO.";
		txtHelp[3].text = "JACKPOT: O ACUMULADO É GANHO FAZENDO UM 'ROYAL STRAIGHT'\nOU 'ROYAL FLUSH' NAS PRIMEIRAS 5 CARTAS, OU SEJA, ANTES\nDE TROCAR CARTAS.";
		// dbByColor picks between the red-or-black rule and the higher-or-lower-than-seven rule,
		// in which a seven is a tie.
		if(dbByColor)
			txtHelp[4].text = "NA DOBRA VOCÊ PODE TENTAR ADIVINHAR SE A PRÓXIMA CARTA\nSERÁ VERMELHA OU PRETA. AO ACERTAR SEU PRÊMIO\nSERÁ DOBRADO.";
		else
			txtHelp[4].text = "NA DOBRA VOCÊ PODE TENTAR ADIVINHAR SE A PRÓXIMA CARTA\nSERÁ MAIOR OU MENOR QUE 'SETE'. AO ACERTAR SEU PRÊMIO\nSERÁ DOBRADO. A CARTA SETE EMPATA.";

		txtPg.text = "PÁGINA 1/2";
		
		
		txtTitHelp2.text = "MÃOS PREMIADAS";
		
		txtHelpT1[0].text = "ROYAL STRAIGHT";
		txtHelpT2[0].text = "CARTAS '10 J Q K A' DE UM MESMO\nNAIPE.";
		
		txtHelpT1[1].text = "STRAIGHT FLUSH";
		txtHelpT2[1].text = "CARTAS DE UM MESMO NAIPE E EM\nSEQUENCIA.";
		
		txtHelpT1[2].text = "QUADRA";
		txtHelpT2[2].text = "QUATRO CARTAS DE UM MESMO\nNÚMERO/VALOR.";
		
		txtHelpT1[3].text = "FULL HOUSE";
		txtHelpT2[3].text = "UMA TRINCA E UM PAR.";
		
		txtHelpT1[4].text = "FLUSH";
		txtHelpT2[4].text = "TODAS AS CARTAS DE UM MESMO NAIPE.";
		
		txtHelpT1[5].text = "STRAIGHT";
		txtHelpT2[5].text = "TODAS AS CARTAS EM SEQUENCIA.";
		
		txtHelpT1[6].text = "TRINCA";
		txtHelpT2[6].text = "TRÊS CARTAS DE UM MESMO\nNÚMERO/VALOR.";
		
		txtHelpT1[7].text = "2 PARES";
		txtHelpT2[7].text = "DOIS PARES DE CARTAS COM UM MESMO\nNÚMERO/VALOR.";
		
		txtHelpT1[8].text = "JJ OU MELHOR";		
		txtHelpT2[8].text = "PAR DE J, Q, K OU A";
		
		// The tenth row is left blank in both languages.
		txtHelpT1[9].text = "";
		txtHelpT2[9].text = "";


		txtDbTitle.text = "DOBRAR PREMIO";


	}
	
	/// <summary>
	/// Writes the English counterpart of every label set by setPTBR.
	/// </summary>
	void setEN(bool dbByColor){
		txtCredit.text = "CREDIT";
		txtBet.text = "BET";
		txtBtPlay.text = "PLAY";
		txtBtCredit.text = "MORE CREDITS";
		txtBtHelp.text = "HOW TO PLAY";
		
		txtTitCredit.text = "MORE CREDITS";
		txtCurrCredit.text = "Your current credit are:";
		txtCreditText.text = "You can take new credits each 12 hours if your credits are less than 20.00";
		txtLabelVideo.text = "You can watch one video to gain more 50.00 credits";
		
		txtBtVideo.text = "WATCH VIDEO";
		
		txtBuyButtons[0].text = "BUY 50.00 CREDITS";
		txtBuyButtons[1].text = "BUY 100.00 CREDITS";
		txtBuyButtons[2].text = "BUY 200.00 CREDITS";
		txtBuyButtons[3].text = "BUY 500.00 CREDITS";
		txtBuyButtons[4].text = "BUY 1000.00 CREDITS";
		
		txtBtBack.text = "GO BACK";
		txtBtPay.text = "PAY";
		
		txtBtDouble.text = "DOUBLE";
		txtBtPlay2.text = "PLAY";
		txtBtBet.text = "BET";
		
		
		txtTitHelp.text = "INSTRUCTIONS";
		
		txtHelp[0].text = "POKER IS A SKILL GAME. SEE BELOW THE\nRULES OF THE GAME:";
		txtHelp[1].text = "YOU CAN CHOOSE BET 0.10 TO 1.00 PER HAND.\nEACH HAND RECEIVE 5 CARDS AND YOU CAN CHANGE THE\nCARDS ONCE CHOSING WICH CARD TO HOLD OR CHANGE.";
		txtHelp[2].text = "FOR THE PRIZE TABLE, PLEASE CHECK\nTHE NEXT PAGE.";
		txtHelp[3].text = "JACKPOT: TO WIN THE JACKPOT YOU NEED TO MAKE\nA 'ROYAL STRAIGHT' IN THE FIRST FIVE CARDS, IN OTHER\nWORDS, BEFORE CHANGE ANY CARD.";
		if(dbByColor)
			txtHelp[4].text = "YOU CAN DOUBLE YOUR PRIZE TRYING GUESS IF THE\nNEXT CARD IS RED OR BLACK AND\nMULTIPLY YOUR PRIZE BY 2";
		else
			txtHelp[4].text = "YOU CAN DOUBLE YOUR PRIZE TRYING GUESS IF THE\nNEXT CARD IS BIGGER OR LOWER THAN SEVEN. THE CARD\nSEVEN THE PRIZE IS EVEN.";

		txtPg.text = "PAGE 1/2";
		
		
		txtTitHelp2.text = "PRIZE HANDS";
		
		
		txtHelpT1[0].text = "ROYAL STRAIGHT";
		txtHelpT2[0].text = "CARDS '10 J Q K A' ALL IN THE\nSAME SUIT.";
		
		txtHelpT1[1].text = "STRAIGHT FLUSH";
		txtHelpT2[1].text = "ALL CARDS IN A SAME SUIT AND\nSEQUENTIAL.";
		
		txtHelpT1[2].text = "FOUR OF A KIND";
		txtHelpT2[2].text = "FOUR CARDS WITH THE SAME\nNUMBER/VALUE.";
		
		txtHelpT1[3].text = "FULL HOUSE";
		txtHelpT2[3].text = "THREE OF A KIND AND ONE PAIR.";
		
		txtHelpT1[4].text = "FLUSH";
		txtHelpT2[4].text = "ALL CARDS IN A SAME SUIT.";
		
		txtHelpT1[5].text = "STRAIGHT";
		txtHelpT2[5].text = "ALL CARDS SEQUENTIAL.";
		
		txtHelpT1[6].text = "THREE OF A KIND";
		txtHelpT2[6].text = "THREE CARDS OF A SAME\nNUMBER/VALUE.";
		
		txtHelpT1[7].text = "TWO PAIRS";
		txtHelpT2[7].text = "TWO PAIRS OF CARDS WITH THE SAME\nNUMBER/VALUE.";
		
		txtHelpT1[8].text = "JJ OR BETTER";		
		txtHelpT2[8].text = "PAIR OF J, Q, K OR A";
		
		txtHelpT1[9].text = "";
		txtHelpT2[9].text = "";

		txtDbTitle.text = "DOUBLE GAME";

	}

	
	/// <summary>
	/// Like the other getters, returns Portuguese only when lang is 1 and English for any other
	/// value.
	/// </summary>
	public string getRescue(){
		if(lang==1)
			return "RESGATAR";
		return "TAKE";
	}
	
	public string getWait(){
		if(lang==1)
			return "AGUARDAR";
		return "WAITING";
	}
	
	public string getHighCredit(){
		if(lang==1)
			return "CRÉDITO\nALTO";
		return "TOO MUCH\nCREDIT";
	}
	
	/// <summary>
	/// Both variants of this string and of getPressBet are exactly 16 characters, for example
	/// "PRESS      PLAY " is padded with spaces to match "PRESSIONE JOGAR ", so each pair occupies
	/// the same width.
	/// </summary>
	public string getPressPlay(){
		if(lang==1)
			return "PRESSIONE JOGAR ";
		return "PRESS      PLAY ";
	}
	
	public string getPressBet(){
		if(lang==1)
			return "OU AJUSTE APOSTA";
		return "OR  CHANGE  BET ";
	}
	
	
	
}
