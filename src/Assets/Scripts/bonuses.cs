/*
 * Answers gameplay questions from the equipment stored in saveData.data. Each query reads the
 * wand, shoe or armor type and tests one flag with (value & flag) == flag, so a type holding
 * several flags passes every matching test. Float queries return speed multipliers or durations,
 * and bool queries switch features on. Values are read at call time, so a change of equipment
 * shows on the next call.
 */
using UnityEngine;

public class bonuses{
	
	public bonuses(){ }
	
	public static float getSpiderSpeed(){
		
		// Example: the base is 0.2 and a beacon wand gives 0.1; low quality then scales these to
		// 0.25 or 0.125.
		float f = 0.2f;
		
		if ((saveData.data.wand.getWandType() & wandType.wand_beacon) == wandType.wand_beacon){
			f = 0.1f;
		}
		
		if (quality.lowQuality){
			f *= 1.25f;
		}
		
		return f;
	}
	
	public static bool looseBlocksExposed(){
		if ((saveData.data.wand.getWandType() & wandType.wand_wand) == wandType.wand_wand){
			return true;
		}
		return false;
	}
	
	public static float groundSawSpeed(){
		// A scepter wand cuts the multiplier to 0.33; otherwise it is 1.
		if ((saveData.data.wand.getWandType() & wandType.wand_scepter) == wandType.wand_scepter){
			return 0.33f;
		}
		return 1;
	}
	
	public static float spikeSpeed(){
		if ((saveData.data.wand.getWandType() & wandType.wand_cane) == wandType.wand_cane){
			return 0.33f;
		}
		return 1;
	}
	
	/// <summary>
	/// Returns 1 whatever the equipment, as swordSpeed does.
	/// </summary>
	public static float gateSpeed(){
		return 1;
	}
	
	public static float swordSpeed(){
		return 1;
	}
	
	public static bool autoLowerGate(){
		if ((saveData.data.wand.getWandType() & wandType.wand_staff) == wandType.wand_staff){
			return true;
		}
		return false;
	}
	
	public static bool supressGate(){
		if ((saveData.data.shoes.getShoeType() & shoeType.shoes_heels) == shoeType.shoes_heels){
			return true;
		}
		return false;
	}
	
	public static bool supressSpike(){
		if ((saveData.data.shoes.getShoeType() & shoeType.shoes_sabatons) == shoeType.shoes_sabatons){
			return true;
		}
		return false;
	}
	
	public static bool autoChestOpen(){
		if ((saveData.data.wand.getWandType() & wandType.wand_rod) == wandType.wand_rod){
			return true;
		}
		return false;
	}
	
	public static bool websSlow(){
		// The test is inverted here: soles turn web slowing off, and any other shoes leave it on.
		if ((saveData.data.shoes.getShoeType() & shoeType.shoes_soles) == shoeType.shoes_soles){
			return false;
		}
		return true;
	}
	
	public static bool logSlow(){
		if ((saveData.data.shoes.getShoeType() & shoeType.shoes_crampons) == shoeType.shoes_crampons){
			return true;
		}
		return false;
	}
	
	public static bool walkOnLava(){
		if ((saveData.data.shoes.getShoeType() & shoeType.shoes_mukluk) == shoeType.shoes_mukluk){
			return true;
		}
		return false;
	}
	
	public static bool walkOnWater(){
		if ((saveData.data.shoes.getShoeType() & shoeType.shoes_hightops) == shoeType.shoes_hightops){
			return true;
		}
		return false;
	}
	
	public static bool walkSlower(){
		if ((saveData.data.shoes.getShoeType() & shoeType.shoes_loafers) == shoeType.shoes_loafers){
			return true;
		}
		return false;
	}
	
	public static bool oneBlockWalk(){
		if ((saveData.data.shoes.getShoeType() & shoeType.shoes_cleats) == shoeType.shoes_cleats){
			return true;
		}
		return false;
	}
	
	public static float crackedBlockWiggleTime(){
		// Sandals give 5 instead of 1.
		if ((saveData.data.shoes.getShoeType() & shoeType.shoes_sandals) == shoeType.shoes_sandals){
			return 5.0f;
		}
		return 1.0f;
	}
	
	public static bool canJump(){
		if ((saveData.data.shoes.getShoeType() & shoeType.shoes_boots) == shoeType.shoes_boots){
			return true;
		}
		return false;
	}
	
	public static bool bladeProtection(){
		// Armor queries test armorType flags the same way the wand and shoe queries do.
		if ((saveData.data.armor.getArmorType() & armorType.armor_obsidian) == armorType.armor_obsidian){
			return true;
		}
		return false;
	}
	
	public static bool axeProtection(){
		if ((saveData.data.armor.getArmorType() & armorType.armor_plated) == armorType.armor_plated){
			return true;
		}		
		return false;
	}
	
	public static bool sawProtection(){
		if ((saveData.data.armor.getArmorType() & armorType.armor_chainmail) == armorType.armor_chainmail){
			return true;
		}
		return false;
	}
	
	public static bool fireProtection(){
		if ((saveData.data.armor.getArmorType() & armorType.armor_hood) == armorType.armor_hood){
			return true;
		}
		return false;
	}
	
	public static bool slowTouchingBlock(){
		if ((saveData.data.armor.getArmorType() & armorType.armor_cloak) == armorType.armor_cloak){
			return true;
		}
		return false;
	}
	
	public static bool restoreBlocks(){
		if ((saveData.data.wand.getWandType() & wandType.wand_antenna) == wandType.wand_antenna){
			return true;
		}
		return false;
	}
	
	public static bool autoRevive(){
		if ((saveData.data.wand.getWandType() & wandType.wand_stake) == wandType.wand_stake){
			return true;
		}
		return false;
	}
	
	public static float arrowSpeed(){
		// A femur wand halves the arrow velocity set in arrows.newArrow.
		if ((saveData.data.wand.getWandType() & wandType.wand_femur) == wandType.wand_femur){
			return 0.5f;
		}
		return 1;
	}
	
	public static bool slowAllBlocks(){
		if ((saveData.data.wand.getWandType() & wandType.wand_dowel) == wandType.wand_dowel){
			return true;
		}
		return false;
	}
	
	/// <summary>
	/// Bone armor routes arrow hits to playerProtected instead of hearts.hurt.
	/// </summary>
	public static bool arrowProtection(){
		if ((saveData.data.armor.getArmorType() & armorType.armor_bone) == armorType.armor_bone){
			return true;
		}
		return false;
	}
	
	public static bool spiderProtection(){
		if ((saveData.data.armor.getArmorType() & armorType.armor_cape) == armorType.armor_cape){
			return true;
		}
		return false;
	}
	
	public static bool laserProtection(){
		if ((saveData.data.armor.getArmorType() & armorType.armor_tinfoil) == armorType.armor_tinfoil){
			return true;
		}
		return false;
	}
	
	/// <summary>
	/// Acts only while player.lastHurtTime is negative. It calls hearts.hurt(0.5f, false) and
	/// stamps the current time, so repeat calls do nothing until lastHurtTime is negative again.
	/// </summary>
	public static void playerProtected(){
		if (player.lastHurtTime < 0){
			hearts.hurt(0.5f, false);
			player.lastHurtTime = Time.time;
		}
	}
}
