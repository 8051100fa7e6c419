/*
 * Draws the strategy sub-menus, the pulsing build icons, the buildings on the field, the card bar
 * and the unit overlays for the battle screen. Every draw follows the same pattern: push a
 * transform, translate and scale by Global.INTERFACE_SCALE_RATIO, render a named graphics object,
 * then pop. Tinted draws are followed by blendModeReplace so later sprites are not coloured. The
 * methods share the buildings[row, slot] grid, selectedBuildingSlot and selectedStrategyTab, and
 * keep per-frame animation values (build icon glow, card highlight) in fields that are advanced on
 * each call. The three menu renderers return at once unless their tab is selected, so all can be
 * called every frame; renderBuildings calls renderBuildIcon for each empty slot that can be built
 * on.
 */
using UnityEngine;

public partial class WindowGame
{
	/********************************************************************
	 * 		about: Renders the building strategy tacticalMenu
	 *******************************************************************/
	private void renderBuildMenu() {
		// Only the build sub-menu draws here; the other tabs leave this method at once.
		if ( selectedStrategyTab != StrategyTab.SUBMENU_BUILD ) {
			return;
		}
		
		tacticsWindow.render();
		
		// The selected slot is read from row 0 of the grid; a null entry means the slot is empty.
		Building building = buildings[0, selectedBuildingSlot];
		int level = 0;
		if ( building != null ) {
			// level is 0 for an empty slot and otherwise the building's level plus one, so it
			// names the tier the next upgrade would reach (getLevel() 0 gives level 1).
			level = building.getLevel()+1;
		}
		
		bool bBuildingSelected = false;
		
		string strGroup 		= "building_";
		string strBuildingName 	= string.Empty;	
		// Holds the unlock ability checked for the barracks button; it is overwritten for the
		// library and academy buttons further down.
		Player.SkillTypes buildingAbility = Player.SkillTypes.W_BARRACKS1;
		
		// Any faction other than SAMURAI_DOGS uses the ninja sprite set, giving a prefix of
		// "building_samurai" or "building_ninja".
		if ( Global.player.getFaction() == Player.Factions.SAMURAI_DOGS ) {
			strGroup += "samurai";
		}
		else {
			strGroup += "ninja";
		}
		
		//Frame for resource buildings
		OpenGLUtils.push();
		// Background frame behind the left column (farm and barracks), centred at x 250 in
		// interface units.
		OpenGLUtils.translate(250f*Global.INTERFACE_SCALE_RATIO, 230f*Global.INTERFACE_SCALE_RATIO, 0);
		OpenGLUtils.scale(115f*Global.INTERFACE_SCALE_RATIO, 115f*Global.INTERFACE_SCALE_RATIO, 1);
		Global.graphics.renderObject("building_frame_group");
		OpenGLUtils.pop();
		
		//Button for Farm
		OpenGLUtils.push();
		OpenGLUtils.translate(250f*Global.INTERFACE_SCALE_RATIO, 290f*Global.INTERFACE_SCALE_RATIO, 0);
		OpenGLUtils.scale(50f*Global.INTERFACE_SCALE_RATIO, 50f*Global.INTERFACE_SCALE_RATIO, 1);
		// The farm button is tinted by the W_BARRACKS1 ability: owned adds 0.1 blue, otherwise
		// additive blending adds nothing.
		if ( Global.player.getAbility((int)Player.SkillTypes.W_BARRACKS1) == 1 ) {
			OpenGLUtils.blendModeAdditive( 0, 0, 0.1f, 1 );
		}
		else {
			OpenGLUtils.blendModeAdditive( 0, 0, 0, 1 );
		}
		Global.graphics.renderObject("building_frame");
		OpenGLUtils.pop();
		
		OpenGLUtils.push();
		OpenGLUtils.translate(250*Global.INTERFACE_SCALE_RATIO, 325*Global.INTERFACE_SCALE_RATIO, 0);
		OpenGLUtils.scale(75*Global.INTERFACE_SCALE_RATIO, 75*Global.INTERFACE_SCALE_RATIO, 1);
		// Modulating by (1,1,1) shows the sprite in its own colours, while (0,0,0) turns it into a
		// black silhouette for a locked building.
		if ( Global.player.getAbility((int)Player.SkillTypes.W_BARRACKS1) == 1 ) {
			OpenGLUtils.blendModeModulate( 1, 1, 1, 1 );
		}
		else {
			OpenGLUtils.blendModeModulate( 0, 0, 0, 1 );
		}
		Global.graphics.renderObject(strGroup + "_farm");
		OpenGLUtils.pop();
		
		// Reset blending so the cost icon is drawn untinted.
		OpenGLUtils.blendModeReplace();
		
		OpenGLUtils.push();
		OpenGLUtils.translate(210*Global.INTERFACE_SCALE_RATIO, 330*Global.INTERFACE_SCALE_RATIO, 0);
		OpenGLUtils.scale(15*Global.INTERFACE_SCALE_RATIO, 15*Global.INTERFACE_SCALE_RATIO, 1);
		Global.graphics.renderObject("icon_gold");
		OpenGLUtils.pop();
		
		//Button for Barracks
		strBuildingName = "_barracks";
		buildingAbility = Player.SkillTypes.W_BARRACKS1;
		// Only when the selected slot already holds a barracks does the button show the next tier;
		// otherwise it offers tier 1.
		if ( building != null && building.getType() == Buildings.BARRACKS1 ) {
			bBuildingSelected = true;
			
			// Maps the next tier to the ability that unlocks it: level 1 needs W_BARRACKS2 and
			// level 2 needs W_BARRACKS3. Level 3 also checks W_BARRACKS3. Any other level keeps
			// the W_BARRACKS1 set above.
			switch( level ) {
				case 0:
					buildingAbility = Player.SkillTypes.W_BARRACKS1;
					break;
				case 1:
					buildingAbility = Player.SkillTypes.W_BARRACKS2;
					break;
				case 2:
					buildingAbility = Player.SkillTypes.W_BARRACKS3;
					break;
				case 3:
					buildingAbility = Player.SkillTypes.W_BARRACKS3;
					break;
			}
			
			// The sprite suffix is level+1 capped to 1..3, so getLevel() 0 gives "_barracks2" and
			// a level 3 building still shows "_barracks3".
			strBuildingName += Utilities.constrain(level+1, 1, 3);
		}
		else {
			strBuildingName += "1";
		}
		
		OpenGLUtils.push();
		OpenGLUtils.translate(250f*Global.INTERFACE_SCALE_RATIO, 170f*Global.INTERFACE_SCALE_RATIO, 0);
		OpenGLUtils.scale(50f*Global.INTERFACE_SCALE_RATIO, 50f*Global.INTERFACE_SCALE_RATIO, 1);
		
		// The button is lit when its ability is owned and either no barracks is selected or the
		// selected barracks is below level 3; a level 3 barracks, which has no further tier, is
		// drawn dark.
		if ( ( Global.player.getAbility( (int)buildingAbility ) == 1 && bBuildingSelected && level <= 2 ) ||
			 ( Global.player.getAbility( (int)buildingAbility ) == 1 && !bBuildingSelected ) ) {
			// Blue glow grows with tier: unselected gives 0.1, level 1 gives 0.1+0.15·1 = 0.25,
			// level 2 gives 0.1+0.15·2 = 0.4.
			OpenGLUtils.blendModeAdditive( 0, 0, 0.1f + 0.15f * Utilities.constrain(level, 0, 2) * (bBuildingSelected?1:0), 1 );
		}
		else {
			OpenGLUtils.blendModeAdditive( 0, 0, 0, 1 );
		}
		
		Global.graphics.renderObject("building_frame");
		OpenGLUtils.pop();
		
		OpenGLUtils.push();
		OpenGLUtils.translate(250*Global.INTERFACE_SCALE_RATIO, 195*Global.INTERFACE_SCALE_RATIO, 0);
		OpenGLUtils.scale(60*Global.INTERFACE_SCALE_RATIO, 60*Global.INTERFACE_SCALE_RATIO, 1);
		if ( ( Global.player.getAbility( (int)buildingAbility ) == 1 && bBuildingSelected && level <= 2 ) ||
			 ( Global.player.getAbility( (int)buildingAbility ) == 1 && !bBuildingSelected ) ) {
			OpenGLUtils.blendModeModulate( 1, 1, 1, 1 );
		}
		else {
			OpenGLUtils.blendModeModulate( 0, 0, 0, 1 );
		}
		Global.graphics.renderObject(strGroup+strBuildingName);
		OpenGLUtils.pop();
		
		OpenGLUtils.blendModeReplace();
		
		OpenGLUtils.push();
		OpenGLUtils.translate(210*Global.INTERFACE_SCALE_RATIO, 210*Global.INTERFACE_SCALE_RATIO, 0);
		OpenGLUtils.scale(15*Global.INTERFACE_SCALE_RATIO, 15*Global.INTERFACE_SCALE_RATIO, 1);
		// Small card_might icon beside the barracks button, drawn after blending was reset.
		Global.graphics.renderObject("card_might"); 
		OpenGLUtils.pop();
		
		
		
		//Magical Buildings
		OpenGLUtils.push();
		// Middle column frame (shrine and library), centred at x 400.
		OpenGLUtils.translate(400*Global.INTERFACE_SCALE_RATIO, 230*Global.INTERFACE_SCALE_RATIO, 0 );
		OpenGLUtils.scale(115*Global.INTERFACE_SCALE_RATIO, 115*Global.INTERFACE_SCALE_RATIO, 1 );
		Global.graphics.renderObject("building_frame_group");
		OpenGLUtils.pop();
		
		//Button for Shrine
		OpenGLUtils.push();
		OpenGLUtils.translate(400*Global.INTERFACE_SCALE_RATIO, 290*Global.INTERFACE_SCALE_RATIO, 0 );
		OpenGLUtils.scale(50*Global.INTERFACE_SCALE_RATIO, 50*Global.INTERFACE_SCALE_RATIO, 1 );
		// Shrine and library use the M_ARCANE abilities and glow in the red channel instead of
		// blue.
		if ( Global.player.getAbility( (int)Player.SkillTypes.M_ARCANE1 ) == 1 ) {
			OpenGLUtils.blendModeAdditive( 0.1f, 0, 0, 1 );
		}
		else {
			OpenGLUtils.blendModeAdditive( 0, 0, 0, 1 );
		}
		Global.graphics.renderObject("building_frame");
		OpenGLUtils.pop();
		
		OpenGLUtils.push();
		OpenGLUtils.translate(400*Global.INTERFACE_SCALE_RATIO, 325*Global.INTERFACE_SCALE_RATIO, 0 );
		OpenGLUtils.scale(70*Global.INTERFACE_SCALE_RATIO, 70*Global.INTERFACE_SCALE_RATIO, 1 );
		if ( Global.player.getAbility( (int)Player.SkillTypes.M_ARCANE1 ) == 1 ) {
			OpenGLUtils.blendModeModulate( 1, 1, 1, 1 );
		}
		else {
			OpenGLUtils.blendModeModulate( 0, 0, 0, 1 );
		}
		Global.graphics.renderObject(strGroup + "_shrine");
		OpenGLUtils.pop();
		
		OpenGLUtils.blendModeReplace();
		
		OpenGLUtils.push();
		OpenGLUtils.translate(360*Global.INTERFACE_SCALE_RATIO, 330*Global.INTERFACE_SCALE_RATIO, 0 );
		OpenGLUtils.scale(15*Global.INTERFACE_SCALE_RATIO, 15*Global.INTERFACE_SCALE_RATIO, 1 );
		Global.graphics.renderObject("icon_magic");
		OpenGLUtils.pop();
		
		//Button for Library
		strBuildingName = "_library";
		buildingAbility = Player.SkillTypes.M_ARCANE1;
		
		// Cleared again because the barracks section may have set it; the library must decide on
		// its own.
		bBuildingSelected = false;
		
		// Same next-tier selection as the barracks, driven by LIBRARY1 and the M_ARCANE1..3
		// abilities.
		if ( building != null && building.getType() == Buildings.LIBRARY1 ) {
			bBuildingSelected = true;
			
			switch( level ) {
				case 0:
					buildingAbility = Player.SkillTypes.M_ARCANE1;
					break;
				case 1:
					buildingAbility = Player.SkillTypes.M_ARCANE2;
					break;
				case 2:
					buildingAbility = Player.SkillTypes.M_ARCANE3;
					break;
				case 3:
					buildingAbility = Player.SkillTypes.M_ARCANE3;
					break;
			}
			
			strBuildingName += Utilities.constrain(level+1, 1, 3);
		}
		else {
			strBuildingName += "1";
		}
		
		OpenGLUtils.push();
		OpenGLUtils.translate(400*Global.INTERFACE_SCALE_RATIO, 170*Global.INTERFACE_SCALE_RATIO, 0);
		OpenGLUtils.scale(50*Global.INTERFACE_SCALE_RATIO, 50*Global.INTERFACE_SCALE_RATIO, 1);
		if ( ( Global.player.getAbility( (int)buildingAbility ) == 1 && bBuildingSelected && level <= 2 ) ||
			 ( Global.player.getAbility( (int)buildingAbility) == 1 && !bBuildingSelected ) ) {
			// Same 0.1 / 0.25 / 0.4 glow as the barracks button, applied to red.
			OpenGLUtils.blendModeAdditive( 0.1f + 0.15f * Utilities.constrain(level, 0, 2) * (bBuildingSelected?1:0), 0, 0, 1 );
		}
		else {
			OpenGLUtils.blendModeAdditive( 0, 0, 0, 1 );
		}
		Global.graphics.renderObject("building_frame");
		OpenGLUtils.pop();
		
		OpenGLUtils.push();
		OpenGLUtils.translate(403*Global.INTERFACE_SCALE_RATIO, 205*Global.INTERFACE_SCALE_RATIO, 0);
		OpenGLUtils.scale(70*Global.INTERFACE_SCALE_RATIO, 70*Global.INTERFACE_SCALE_RATIO, 1);	
		if ( ( Global.player.getAbility( (int)buildingAbility ) == 1 && bBuildingSelected && level <= 2 ) ||
			 ( Global.player.getAbility( (int)buildingAbility ) == 1 && !bBuildingSelected ) ) {
			OpenGLUtils.blendModeModulate( 1, 1, 1, 1 );
		}
		else {
			OpenGLUtils.blendModeModulate( 0, 0, 0, 1 );
		}
		Global.graphics.renderObject(strGroup + strBuildingName);	
		OpenGLUtils.pop();
		
		OpenGLUtils.blendModeReplace();
		
		OpenGLUtils.push();
		OpenGLUtils.translate(360*Global.INTERFACE_SCALE_RATIO, 210*Global.INTERFACE_SCALE_RATIO, 0);
		OpenGLUtils.scale(15*Global.INTERFACE_SCALE_RATIO, 15*Global.INTERFACE_SCALE_RATIO, 1);
		Global.graphics.renderObject("card_magic"); 
		OpenGLUtils.pop();
		
		
		
		//Religious Buildings
		OpenGLUtils.push();
		// Right column frame (market and military academy), centred at x 550.
		OpenGLUtils.translate(550*Global.INTERFACE_SCALE_RATIO, 230*Global.INTERFACE_SCALE_RATIO, 0 );
		OpenGLUtils.scale(115*Global.INTERFACE_SCALE_RATIO, 115*Global.INTERFACE_SCALE_RATIO, 1 );
		Global.graphics.renderObject("building_frame_group");
		OpenGLUtils.pop();
		
		//Button for Market
		OpenGLUtils.push();
		OpenGLUtils.translate(550*Global.INTERFACE_SCALE_RATIO, 290*Global.INTERFACE_SCALE_RATIO, 0 );
		OpenGLUtils.scale(50*Global.INTERFACE_SCALE_RATIO, 50*Global.INTERFACE_SCALE_RATIO, 1 );
		// The market is gated on K_MILITARY_ACADEMY1 and glows in the green channel.
		if ( Global.player.getAbility( (int)Player.SkillTypes.K_MILITARY_ACADEMY1 ) == 1 ) {
			OpenGLUtils.blendModeAdditive( 0, 0.1f, 0, 1 );
		}
		else {
			OpenGLUtils.blendModeAdditive( 0, 0, 0, 1 );
		}
		Global.graphics.renderObject("building_frame");
		OpenGLUtils.pop();
		
		OpenGLUtils.push();
		OpenGLUtils.translate(550*Global.INTERFACE_SCALE_RATIO, 325*Global.INTERFACE_SCALE_RATIO, 0 );
		OpenGLUtils.scale(70*Global.INTERFACE_SCALE_RATIO, 70*Global.INTERFACE_SCALE_RATIO, 1 );
		if ( Global.player.getAbility( (int)Player.SkillTypes.K_MILITARY_ACADEMY1 ) == 1 ) {
			OpenGLUtils.blendModeModulate( 1, 1, 1, 1 );
		}
		else {
			OpenGLUtils.blendModeModulate( 0, 0, 0, 1 );
		}
		Global.graphics.renderObject(strGroup + "_market");
		OpenGLUtils.pop();
		
		OpenGLUtils.blendModeReplace();
		
		OpenGLUtils.push();
		OpenGLUtils.translate(510*Global.INTERFACE_SCALE_RATIO, 330*Global.INTERFACE_SCALE_RATIO, 0 );
		OpenGLUtils.scale(15*Global.INTERFACE_SCALE_RATIO, 15*Global.INTERFACE_SCALE_RATIO, 1 );
		Global.graphics.renderObject("icon_cookie");
		OpenGLUtils.pop();
		
		//Button for Military Academy
		strBuildingName = "_school";
		buildingAbility = Player.SkillTypes.K_MILITARY_ACADEMY1;
		
		// Reset so a barracks or library selection does not mark the academy as selected.
		bBuildingSelected = false;
		
		// Same next-tier selection again, driven by SCHOOL1 and the K_MILITARY_ACADEMY1..3
		// abilities, with the "_school" sprites.
		if ( building != null && building.getType() == Buildings.SCHOOL1 ) {
			bBuildingSelected = true;
			
			switch( level ) {
				case 0:
					buildingAbility = Player.SkillTypes.K_MILITARY_ACADEMY1;
					break;
				case 1:
					buildingAbility = Player.SkillTypes.K_MILITARY_ACADEMY2;
					break;
				case 2:
					buildingAbility = Player.SkillTypes.K_MILITARY_ACADEMY3;
					break;
				case 3:
					buildingAbility = Player.SkillTypes.K_MILITARY_ACADEMY3;
					break;
			}
			
			strBuildingName += Utilities.constrain(level+1, 1, 3);
		}
		else {
			strBuildingName += "1";
		}
		
		OpenGLUtils.push();
		OpenGLUtils.translate(550*Global.INTERFACE_SCALE_RATIO, 170*Global.INTERFACE_SCALE_RATIO, 0);
		OpenGLUtils.scale(50*Global.INTERFACE_SCALE_RATIO, 50*Global.INTERFACE_SCALE_RATIO, 1);
		if ( ( Global.player.getAbility( (int)buildingAbility ) == 1 && bBuildingSelected && level <= 2 ) ||
			 ( Global.player.getAbility( (int)buildingAbility) == 1 && !bBuildingSelected ) ) {
			// Green-channel version of the tier glow.
			OpenGLUtils.blendModeAdditive( 0, 0.1f + 0.15f * Utilities.constrain(level, 0, 2) * (bBuildingSelected?1:0), 0, 1 );
		}
		else {
			OpenGLUtils.blendModeAdditive( 0, 0, 0, 1 );
		}
		Global.graphics.renderObject("building_frame");
		OpenGLUtils.pop();
		
		OpenGLUtils.push();
		OpenGLUtils.translate(550*Global.INTERFACE_SCALE_RATIO, 210*Global.INTERFACE_SCALE_RATIO, 0);
		OpenGLUtils.scale(80*Global.INTERFACE_SCALE_RATIO, 80*Global.INTERFACE_SCALE_RATIO, 1);
		if ( ( Global.player.getAbility( (int)buildingAbility ) == 1 && bBuildingSelected && level <= 2 ) ||
			 ( Global.player.getAbility( (int)buildingAbility ) == 1 && !bBuildingSelected ) ) {
			OpenGLUtils.blendModeModulate( 1, 1, 1, 1 );
		}
		else {
			OpenGLUtils.blendModeModulate( 0, 0, 0, 1 );
		}
		Global.graphics.renderObject(strGroup + strBuildingName); 
		OpenGLUtils.pop();
		
		OpenGLUtils.blendModeReplace();
		
		OpenGLUtils.push();
		OpenGLUtils.translate(510*Global.INTERFACE_SCALE_RATIO, 210*Global.INTERFACE_SCALE_RATIO, 0);
		OpenGLUtils.scale(15*Global.INTERFACE_SCALE_RATIO, 15*Global.INTERFACE_SCALE_RATIO, 1);
		Global.graphics.renderObject("card_martial"); 
		OpenGLUtils.pop();
	}
	
	/********************************************************************
	 * 		about: Renders the cards strategy tacticalMenu
	 *******************************************************************/
	private void renderCardsMenu() {
		// Only the cards sub-menu draws here.
		if ( selectedStrategyTab != StrategyTab.SUBMENU_CARDS ) {
			return;
		}
		
		tacticsWindow.render();
		
		OpenGLUtils.push();
		OpenGLUtils.translate(180f*Global.INTERFACE_SCALE_RATIO, 80f*Global.INTERFACE_SCALE_RATIO, 0);
		OpenGLUtils.scale(35f*Global.INTERFACE_SCALE_RATIO, 35f*Global.INTERFACE_SCALE_RATIO, 1);
		// The destroy button and auto-generate bubble are always shown, whatever the selected
		// building offers.
		Global.graphics.renderObject("btn_buildings_destroy");
		OpenGLUtils.pop();
		
		OpenGLUtils.push();
		OpenGLUtils.translate(250f*Global.INTERFACE_SCALE_RATIO, 80f*Global.INTERFACE_SCALE_RATIO, 0);
		OpenGLUtils.scale(25f*Global.INTERFACE_SCALE_RATIO, 25f*Global.INTERFACE_SCALE_RATIO, 1);
		Global.graphics.renderObject("bubble_auto_generate");
		OpenGLUtils.pop();
		
		OpenGLUtils.push();
		OpenGLUtils.translate(260f*Global.INTERFACE_SCALE_RATIO, 220f*Global.INTERFACE_SCALE_RATIO, 0);
		OpenGLUtils.scale(80f*Global.INTERFACE_SCALE_RATIO, 80f*Global.INTERFACE_SCALE_RATIO, 1);
		Global.graphics.renderObject("tactics_wheel");
		OpenGLUtils.pop();
		
		// An explicit cast gives null for an empty slot, which reaches the logged error below; a
		// slot holding a building of another class makes the cast throw.
		BuildingCardGenerator building = (BuildingCardGenerator)buildings[0, selectedBuildingSlot];
		
		if ( building != null ) {
			
			// The upgrade button appears only when the building reports its upgrade requirements
			// as met.
			if ( building.upgradeReqMet() ) {
				OpenGLUtils.push();
				OpenGLUtils.translate(320f*Global.INTERFACE_SCALE_RATIO, 80f*Global.INTERFACE_SCALE_RATIO, 0);
				OpenGLUtils.scale(35f*Global.INTERFACE_SCALE_RATIO, 35f*Global.INTERFACE_SCALE_RATIO, 1);
				Global.graphics.renderObject("btn_buildings_upgrade");
				OpenGLUtils.pop();
			}
			
			// The menu slide offset is clamped to the range -1000·ratio to 0 before the building
			// lays out its card buttons, so it never moves right of its rest position.
			building.renderCardButtons( Utilities.constrain(menuSlidePosX, -1000*Global.INTERFACE_SCALE_RATIO, 0), bTacticalDetails );
		}
		else {
			Utilities.LogError("Error! Wrong type of building selection?!");
		}
	}
	
	/********************************************************************
	 * 		about: Renders the resources strategy tacticalMenu
	 *******************************************************************/
	private void renderResourceTacticalMenu() {
		// Only the resource building sub-menu draws here.
		if ( selectedStrategyTab != StrategyTab.SUBMENU_RESOURCE_BUILDING ) {
			return;
		}
		
		tacticsWindow.render();
		
		OpenGLUtils.push();
		OpenGLUtils.translate(180f*Global.INTERFACE_SCALE_RATIO, 80f*Global.INTERFACE_SCALE_RATIO, 0);
		OpenGLUtils.scale(35f*Global.INTERFACE_SCALE_RATIO, 35f*Global.INTERFACE_SCALE_RATIO, 1);
		Global.graphics.renderObject("btn_buildings_destroy");
		OpenGLUtils.pop();
		
		
		string strBuildingSprite = "building_";
		if ( Global.player.getFaction() == Player.Factions.SAMURAI_DOGS ) {
			strBuildingSprite += "samurai";
		}
		else {
			strBuildingSprite += "ninja";
		}
		
		// Alpha 0.75 makes the large building preview partly transparent over the window.
		OpenGLUtils.blendModeModulate( 1, 1, 1, 0.75f );
		
		OpenGLUtils.push();
		// The preview is placed relative to the tactics window's current position, shifted 75
		// interface units in y, so it moves with the window.
		Vector2 v = tacticsWindow.getPosition();
		OpenGLUtils.translate(v.x, v.y + 75f*Global.INTERFACE_SCALE_RATIO, 0);
		OpenGLUtils.scale(150f*Global.INTERFACE_SCALE_RATIO, 150f*Global.INTERFACE_SCALE_RATIO, 1);
		
		// The selected slot is dereferenced with no null check, so this tab expects a building in
		// that slot.
		if ( buildings[0, selectedBuildingSlot].getType() == Buildings.FARM ) {
			Global.graphics.renderObject(strBuildingSprite + "_farm");
		}
		else if ( buildings[0, selectedBuildingSlot].getType() == Buildings.SHRINE ) {
			Global.graphics.renderObject(strBuildingSprite + "_shrine");
		}
		else {
			Global.graphics.renderObject(strBuildingSprite + "_market");
		}
		
		OpenGLUtils.pop();
		
		OpenGLUtils.blendModeReplace();
	}
	
	/********************************************************************
	 * 		about: Renders an icon for the bottom slot to build a building
	 *******************************************************************/
	public void renderBuildIcon(int slot, bool bUpgrade) {
		
		// In the second tutorial level, on slide 1, no build icon is drawn once any of the five
		// row 0 slots holds a building.
		if (this.levelName == Player.CampaignLevels.TUTORIAL2 && tutorialController.getCurrentSlideNo() == 1) {
			for( int i = 0; i < 5; i++) {
				if ( buildings[0, i] != null ) {
					return;
				}
			}
		}
		
		// bNoBuildIcon is set by renderBuildings after a frame with no build icon; the pulse then
		// restarts from 0 and rises.
		if ( bNoBuildIcon ) {
			buildIconDir = 1;
			buildIconGlow = 0;
			bNoBuildIcon = false;
		}
		
		// The glow moves 0.05 per second in the current direction and reverses at 0 or 0.4, so a
		// full rise takes about 8 seconds. The field is shared and advanced on every call, so
		// icons in several slots in one frame advance it once per slot.
		buildIconGlow = Utilities.constrain(buildIconGlow + Time.deltaTime * buildIconDir * 0.05f, 0, 1);
		if ( buildIconGlow <= 0 || buildIconGlow >= 0.4f ) {
			buildIconDir *= -1;
		}
		
		
		// An empty slot pulses red (build) and an occupied one pulses green (upgrade).
		if ( buildings[0, slot] == null ) {
			OpenGLUtils.blendModeAdditive( buildIconGlow, 0, 0, 1 );
		}
		else {
			OpenGLUtils.blendModeAdditive( 0, buildIconGlow, 0, 1 );
		}
		
		OpenGLUtils.push();
		// Icons sit 40 units in from the left, one battle cell higher per slot above the card bar:
		// slot 2 is at card height + 40·ratio + 2 cells.
		OpenGLUtils.translate(40f*Global.INTERFACE_SCALE_RATIO, Global.BATTLE_CARD_HEIGHT+40f*Global.INTERFACE_SCALE_RATIO+(slot*Global.BATTLE_CELL_HEIGHT), 0);
		OpenGLUtils.scale(15f*Global.INTERFACE_SCALE_RATIO, 15f*Global.INTERFACE_SCALE_RATIO, 1);
		if ( bUpgrade ) {
			Global.graphics.renderObject("icon_level_up");
		}
		else {
			Global.graphics.renderObject("icon_build");
		}
		OpenGLUtils.pop();
		
		OpenGLUtils.blendModeReplace();
	}
	
	/********************************************************************
	 * 		about: Renders Buildings in the active scene
	 *******************************************************************/
	private void renderBuildings() {
		
		// Every mode except survival draws both grid rows with build icons.
		if ( gameType != GameMode.SURVIVAL ) {
			// Recomputed each frame; it stays false if no build icon is drawn below.
			bBuildIcon = false;
			// Slots go from 4 down to 0 and each slot draws row 0 before row 1, so lower slots end
			// up drawn over higher ones.
			for( int i = 4; i >= 0; i-- ) {
				for( int t = 0; t < 2; t++ ) {
					if ( buildings[t ,i] != null ) {
						buildings[t, i].render();
					}
					
					// A build icon is offered only on an empty row 0 slot, and only if some
					// resource (gold, mana or research) reaches BUILDING_PRICE while the matching
					// tier 1 unlock is owned.
					if ( t == 0 && buildings[t, i] == null ) {
						if ( ( ( gold >= BUILDING_PRICE ) && Global.player.getAbility( (int)Player.SkillTypes.W_BARRACKS1 ) == 1 ) ||
							 ( ( mana >= BUILDING_PRICE ) && Global.player.getAbility( (int)Player.SkillTypes.M_ARCANE1 ) == 1 ) ||
							( ( research >= BUILDING_PRICE ) && Global.player.getAbility( (int)Player.SkillTypes.K_MILITARY_ACADEMY1 ) == 1 ) )
						{
							bBuildIcon = true;
							renderBuildIcon( i, false );
						}
					}
				}
			}
			
			// Tells renderBuildIcon to restart its pulse the next time an icon appears.
			if ( !bBuildIcon ) {
				bNoBuildIcon = true;
			}
			
			// In siege mode the cannons stand in row 1 slots 1 and 3 and are drawn only while
			// those slots hold no building.
			if ( gameType == GameMode.SIEGE ) {
				if ( buildings[1, 1] == null && siegeCannons[0] != null ) {
					siegeCannons[0].render();
				}
				
				if ( buildings[1, 3] == null && siegeCannons[1] != null ) {
					siegeCannons[1].render();
				}
			}
		}
		else if ( gameType == GameMode.SURVIVAL ) {
			// Survival draws only row 0, with no build icons.
			for( int i = 4; i >= 0; i-- ) {
				if ( buildings[0 ,i] != null ) {
					buildings[0, i].render();
				}
			}
			// A treasure chest is drawn at the end of each of the five lanes, 720 interface units
			// across, sized to half a cell; the object is looked up directly in graphicsObjects.
			for( int i = 4; i >= 0; i-- ) {
				OpenGLUtils.push();
				OpenGLUtils.translate(Global.BATTLE_CELL_HALF_WIDTH+(720*Global.INTERFACE_SCALE_RATIO),
						Global.BATTLE_CARD_HEIGHT+Global.BATTLE_CELL_HALF_HEIGHT+(i*Global.BATTLE_CELL_HEIGHT), 0);
				OpenGLUtils.scale(Global.BATTLE_CELL_HALF_WIDTH, Global.BATTLE_CELL_HALF_WIDTH, 1 );
				Global.graphics.graphicsObjects["treasure_chest"].render();
				OpenGLUtils.pop();
			}
		}
	}
	
	/********************************************************************
	 * 		about: Renders Cards for units / buildings
	 *******************************************************************/
	private void renderCards() {
		
		// The selection highlight pulses only while a card is selected, moving 1 per second and
		// reversing at 0 and 1.
		if ( selectedCard != null ) {
			cardHighlight = Utilities.constrain( cardHighlight + Time.deltaTime * cardHighlightDir, 0, 1);
			if ( cardHighlight <= 0 || cardHighlight >= 1) {
				cardHighlightDir *= -1;
			}
		}
		
		// Ten card slots across the bottom, one per battle cell; the slot background is drawn only
		// for non-empty cards, but every card's own render is called.
		for( int i = 0; i < 10; i++ ) {
			if ( cards[i].getType() != WindowGame.Cards.EMPTY ) {
				OpenGLUtils.push();
				OpenGLUtils.translate(Global.BATTLE_CELL_WIDTH*i+Global.BATTLE_CELL_HALF_WIDTH, 18.75f*Global.INTERFACE_SCALE_RATIO, 0);
				OpenGLUtils.scale(41f*Global.INTERFACE_SCALE_RATIO, 41f*Global.INTERFACE_SCALE_RATIO, 1);
				Global.graphics.renderObject("card_slot");
				OpenGLUtils.pop();
			}
			cards[i].render();
			// Reference comparison; the glow's alpha follows cardHighlight, so it fades in and out
			// over about a second each way.
			if ( selectedCard == cards[i] ) {
				OpenGLUtils.blendModeModulate( 1, 1, 1, cardHighlight);
				OpenGLUtils.push();
				OpenGLUtils.translate(Global.BATTLE_CELL_WIDTH*i+Global.BATTLE_CELL_HALF_WIDTH, 28*Global.INTERFACE_SCALE_RATIO, 0);
				OpenGLUtils.scale(30f*Global.INTERFACE_SCALE_RATIO, 30f*Global.INTERFACE_SCALE_RATIO, 1);
				Global.graphics.renderObject("card_glow");
				OpenGLUtils.pop();
				OpenGLUtils.blendModeReplace();
			}
		}
	}
	
	/********************************************************************
	 * 		about: Renders all units
	 *******************************************************************/
	private void renderUnits() {
		// The layered unit pass goes first so the special overlays of both sides are drawn on top
		// of all units.
		renderLayers.render();
		
		for( int u = 0; u < player_units.Count; u++ ) {
			player_units[u].renderSpecialOverlay();
		}
		
		for( int u = 0; u < opponent_units.Count; u++ ) {
			opponent_units[u].renderSpecialOverlay();
		}
	}
}
